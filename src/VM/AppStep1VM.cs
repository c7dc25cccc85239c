namespace SELROZA.BendCalc.VM
{
    public class AppStep1VM : BaseVM
    {
    }
}
