using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using SELROZA.BendCalc.CustomUIControls;
using SELROZA.BendCalc.RestAPI;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static SELROZA.BendCalc.RestAPI.BendingResultObject;
using Microsoft.AppCenter.Crashes;
using System.Resources;

namespace SELROZA.BendCalc.Pages
{
    /// <summary>
    /// Result Page. Results will be displayed according to the "DieType" object
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppResults : ContentPage
    {
    }
}
