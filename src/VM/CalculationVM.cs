namespace SELROZA.BendCalc.VM
{
    public class CalculationVM : BaseVM
    {
    }
}
