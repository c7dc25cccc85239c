namespace SELROZA.BendCalc.VM
{
    public class AppStep2VM : BaseVM
    {
    }
}
