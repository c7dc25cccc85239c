/*
 * Builds a settings form in code and binds its pickers and entries to a user view model taken from
 * the application resources. Language and unit changes and the update tap go to that view model.
 * InitializeComponent must run before the handlers, since they cast BindingContext and read the
 * pickers it creates. The update button starts disabled, and a multi-trigger enables it only when
 * the e-mail validator shows no message, the three text entries report no error, all four fields
 * hold text and the view model is not busy.
 */
using System;
using Microsoft.AppCenter.Analytics;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using SELROZA.BendCalc.CustomUIControls;
using SELROZA.BendCalc.AnalyticsAndLogs;
using SELROZA.BendCalc.Extensions;
using SELROZA.BendCalc.Translations;
using SELROZA.BendCalc.Validations;
using SELROZA.BendCalc.VM;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SELROZA.BendCalc.Pages
{
    public partial class Settings : ContentPage
    {
        /// <summary>
        /// Several bindings use this validator as their source: the frame outline trigger, the
        /// error row and the button trigger.
        /// </summary>
        EntryValidatorBehavior EmailValidator;
        StackLayout SettingsStackLayoutContent;
        Label UILanguageLblUnit, SettingsLblCountry, SettingsLblCountryValue, SettingsLblUnit, SettingsLblEmail;
        CustomPicker SettingsPickerUILanguage, SettingsPickerUnit;
        Entry SettingsEntryEmail;
        CustomEntryForText SettingsEntryFirstName, SettingsEntryLastName, SettingsEntryCompany;
        Button UpdateBtnSettings;

        public string TopHeaderText => Translator.Instance.Translate("SettingsPageTitle");

        public Settings()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // InitializeComponent has already set Title to "Settings", so that is the page name
            // tracked here.
            AppcenterAnalyticEvents.Instance.TrackNavigationToPage(Title);
            Effects.Add(Effect.Resolve("SELROZA.SafeAreaPaddingEffect"));
        }

        /// <summary>
        /// This handler is attached before the SelectedIndex binding is set, so it can also run
        /// when the binding supplies the first index.
        /// </summary>
        private void SettingsPickerUILanguage_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);
            ((UserVm)BindingContext).SetLanguage(SettingsPickerUILanguage.SelectedIndex);
        }

        private void SettingsPickerUnit_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);
            ((UserVm)BindingContext).SetUnit(SettingsPickerUnit.SelectedIndex);
        }

        /// <summary>
        /// The handler records the tap, then awaits the view model's Update.
        /// </summary>
        private async void SettingsBtnUpdate_OnClicked(object sender, EventArgs e)
        {
            AppcenterAnalyticEvents.Instance.TrackTapControl((View)sender);
            await ((UserVm)BindingContext).Update();
        }

        private void InitializeComponent()
        {
            BindingContext = GetResource("UserVm");
            ControlTemplate = (ControlTemplate)GetResource("OnlyBackBtnTemplate");
            Title = "Settings";

            EmailValidator = new EntryValidatorBehavior();

            SettingsStackLayoutContent = new StackLayout();
            SettingsStackLayoutContent.AutomationId = "SettingsStackLayoutContent";
            SettingsStackLayoutContent.Orientation = StackOrientation.Vertical;

            // Interface language
            var languageContainer = new StackLayout();
            languageContainer.Style = (Style)GetResource("FormFieldContainerStackLayout");

            UILanguageLblUnit = new Label();
            UILanguageLblUnit.AutomationId = "UILanguageLblUnit";
            UILanguageLblUnit.SetBinding(Label.TextProperty, Translate("SettingsLblLanguage"));
            UILanguageLblUnit.Style = (Style)GetResource("AboveEntryLabel");
            languageContainer.Children.Add(UILanguageLblUnit);

            var languageFrame = new Frame();
            languageFrame.Style = (Style)GetResource("PickerFrame");
            SettingsPickerUILanguage = new CustomPicker();
            SettingsPickerUILanguage.AutomationId = "SettingsPickerUILanguage";
            SettingsPickerUILanguage.HorizontalOptions = LayoutOptions.FillAndExpand;
            SettingsPickerUILanguage.HeightRequest = 40d;
            SettingsPickerUILanguage.SetValue(CustomPicker.ImageProperty, "dropdownArrow.png");
            SettingsPickerUILanguage.SetBinding(Picker.TitleProperty, Translate("SettingsPickerUILanguage"));
            SettingsPickerUILanguage.SetBinding(Picker.ItemsSourceProperty, new Binding("UILanguageChoices"));
            SettingsPickerUILanguage.SelectedIndexChanged += SettingsPickerUILanguage_OnSelectedIndexChanged;
            SettingsPickerUILanguage.SetBinding(Picker.SelectedIndexProperty, new Binding("UILanguageIndex"));
            languageFrame.Content = SettingsPickerUILanguage;
            languageContainer.Children.Add(languageFrame);
            SettingsStackLayoutContent.Children.Add(languageContainer);

            // Country
            var countryContainer = new StackLayout();
            countryContainer.Style = (Style)GetResource("FormFieldContainerStackLayout");

            SettingsLblCountry = new Label();
            SettingsLblCountry.AutomationId = "SettingsLblCountry";
            SettingsLblCountry.SetBinding(Label.TextProperty, Translate("SettingsLblCountry"));
            SettingsLblCountry.Style = (Style)GetResource("AboveEntryLabel");
            countryContainer.Children.Add(SettingsLblCountry);

            var countryFrame = new Frame();
            countryFrame.Style = (Style)GetResource("PickerFrame");
            var countryValueContainer = new StackLayout();
            countryValueContainer.Style = (Style)GetResource("PickerContainerStackLayout");
            countryValueContainer.BackgroundColor = Color.FromHex("#E5E5EA");
            SettingsLblCountryValue = new Label();
            SettingsLblCountryValue.AutomationId = "SettingsLblCountryValue";
            SettingsLblCountryValue.SetBinding(Label.TextProperty, new Binding("CurrentUser.Country"));
            SettingsLblCountryValue.Style = (Style)GetResource("PickerLabelItemSelected");
            countryValueContainer.Children.Add(SettingsLblCountryValue);
            countryFrame.Content = countryValueContainer;
            countryContainer.Children.Add(countryFrame);
            SettingsStackLayoutContent.Children.Add(countryContainer);

            // Unit
            var unitContainer = new StackLayout();
            unitContainer.Style = (Style)GetResource("FormFieldContainerStackLayout");

            SettingsLblUnit = new Label();
            SettingsLblUnit.AutomationId = "SettingsLblUnit";
            SettingsLblUnit.SetBinding(Label.TextProperty, Translate("SettingsLblUnit"));
            SettingsLblUnit.Style = (Style)GetResource("AboveEntryLabel");
            unitContainer.Children.Add(SettingsLblUnit);

            var unitFrame = new Frame();
            unitFrame.Style = (Style)GetResource("PickerFrame");
            SettingsPickerUnit = new CustomPicker();
            SettingsPickerUnit.AutomationId = "SettingsPickerUnit";
            SettingsPickerUnit.HorizontalOptions = LayoutOptions.FillAndExpand;
            SettingsPickerUnit.HeightRequest = 40d;
            SettingsPickerUnit.SetValue(CustomPicker.ImageProperty, "dropdownArrow.png");
            SettingsPickerUnit.SetBinding(Picker.TitleProperty, Translate("SettingsPickerUnit"));
            SettingsPickerUnit.SetBinding(Picker.ItemsSourceProperty, new Binding("UnitChoices"));
            SettingsPickerUnit.SelectedIndexChanged += SettingsPickerUnit_OnSelectedIndexChanged;
            SettingsPickerUnit.SetBinding(Picker.SelectedIndexProperty,
                new Binding("CurrentUser.SelectedUnit", converter: (IValueConverter)GetResource("IntEnum")));
            unitFrame.Content = SettingsPickerUnit;
            unitContainer.Children.Add(unitFrame);
            SettingsStackLayoutContent.Children.Add(unitContainer);

            // E-mail
            var emailContainer = new StackLayout();
            emailContainer.Style = (Style)GetResource("FormFieldContainerStackLayout");

            SettingsLblEmail = new Label();
            SettingsLblEmail.AutomationId = "SettingsLblEmail";
            SettingsLblEmail.SetBinding(Label.TextProperty, Translate("SettingsLblEmail"));
            SettingsLblEmail.Style = (Style)GetResource("AboveEntryLabel");
            emailContainer.Children.Add(SettingsLblEmail);

            var emailFrame = new Frame();
            emailFrame.Style = (Style)GetResource("InputFrame");
            var emailErrorTrigger = new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("IsVisibleMessage", source: EmailValidator),
                Value = "True"
            };
            emailErrorTrigger.Setters.Add(new Setter { Property = Frame.OutlineColorProperty, Value = Color.FromHex("#FB4A4A") });
            emailFrame.Triggers.Add(emailErrorTrigger);

            var emailEntryContainer = new StackLayout();
            emailEntryContainer.Style = (Style)GetResource("EntryContainerStackLayout");
            SettingsEntryEmail = new Entry();
            SettingsEntryEmail.AutomationId = "SettingsEntryEmail";
            SettingsEntryEmail.SetBinding(Entry.TextProperty, new Binding("CurrentUser.Email"));
            SettingsEntryEmail.Style = (Style)GetResource("EntryStyle");
            SettingsEntryEmail.SetBinding(Entry.PlaceholderProperty, Translate("SettingsEntryEmailPlaceholder"));
            SettingsEntryEmail.Keyboard = Keyboard.Email;
            EmailValidator.SetValue(EntryValidatorBehavior.IsCheckEmptyProperty, true);
            EmailValidator.SetValue(EntryValidatorBehavior.IsCheckEmailProperty, true);
            EmailValidator.SetValue(EntryValidatorBehavior.MinLengthProperty, 5);
            SettingsEntryEmail.Behaviors.Add(EmailValidator);
            SettingsEntryEmail.Effects.Add(new EntryBorderEffect());
            emailEntryContainer.Children.Add(SettingsEntryEmail);
            emailFrame.Content = emailEntryContainer;
            emailContainer.Children.Add(emailFrame);

            var emailErrorContainer = new StackLayout();
            emailErrorContainer.Orientation = StackOrientation.Horizontal;
            emailErrorContainer.Spacing = 0d;
            emailErrorContainer.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleMessage", source: EmailValidator));
            var emailErrorIcon = new Image();
            emailErrorIcon.Source = (string)GetResource("ErrorIcon");
            emailErrorIcon.Style = (Style)GetResource("ValidationErrorIcon");
            emailErrorContainer.Children.Add(emailErrorIcon);
            var emailErrorLabel = new Label();
            emailErrorLabel.SetBinding(Label.TextProperty, new Binding("Message", source: EmailValidator));
            emailErrorLabel.Style = (Style)GetResource("invalidEntryLabel");
            emailErrorContainer.Children.Add(emailErrorLabel);
            emailContainer.Children.Add(emailErrorContainer);
            SettingsStackLayoutContent.Children.Add(emailContainer);

            // Name and company
            SettingsEntryFirstName = CreateTextEntry("SettingsEntryFirstName", "SettingsLblFirstName",
                "SettingsEntryFirstNamePlaceholder", "CurrentUser.FirstName");
            SettingsStackLayoutContent.Children.Add(SettingsEntryFirstName);

            SettingsEntryLastName = CreateTextEntry("SettingsEntryLastName", "SettingsLblLastName",
                "SettingsEntryLastNamePlaceholder", "CurrentUser.LastName");
            SettingsStackLayoutContent.Children.Add(SettingsEntryLastName);

            SettingsEntryCompany = CreateTextEntry("SettingsEntryCompany", "SettingsLblCompany",
                "SettingsEntryCompanyPlaceholder", "CurrentUser.Company");
            SettingsStackLayoutContent.Children.Add(SettingsEntryCompany);

            // Busy indicator
            var busyIndicator = new ActivityIndicator();
            busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            busyIndicator.Style = (Style)GetResource("activityIndicatorStyle");
            SettingsStackLayoutContent.Children.Add(busyIndicator);

            // Update button
            UpdateBtnSettings = new Button();
            UpdateBtnSettings.AutomationId = "UpdateBtnSettings";
            UpdateBtnSettings.SetBinding(Button.TextProperty, Translate("UpdateBtnSettings"));
            UpdateBtnSettings.Style = (Style)GetResource("buttonStyle");
            UpdateBtnSettings.Clicked += SettingsBtnUpdate_OnClicked;
            UpdateBtnSettings.IsEnabled = false;

            var commonStates = new VisualStateGroup { Name = "CommonStates" };
            var disabledState = new VisualState { Name = "Disabled" };
            disabledState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#E5E5EA") });
            commonStates.States.Add(disabledState);
            var normalState = new VisualState { Name = "Normal" };
            normalState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromHex("#002664") });
            commonStates.States.Add(normalState);
            VisualStateManager.GetVisualStateGroups(UpdateBtnSettings).Add(commonStates);

            var dataHasBeenEntered = (IValueConverter)GetResource("dataHasBeenEntered");
            var enableTrigger = new MultiTrigger(typeof(Button));
            enableTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsVisibleMessage", source: EmailValidator), Value = "false" });
            enableTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("ValidationError", source: SettingsEntryCompany), Value = "false" });
            enableTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("ValidationError", source: SettingsEntryLastName), Value = "false" });
            enableTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("ValidationError", source: SettingsEntryFirstName), Value = "false" });
            enableTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("Text.Length", converter: dataHasBeenEntered, source: SettingsEntryEmail), Value = "true" });
            enableTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("EntryText.Length", converter: dataHasBeenEntered, source: SettingsEntryFirstName), Value = "true" });
            enableTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("EntryText.Length", converter: dataHasBeenEntered, source: SettingsEntryLastName), Value = "true" });
            enableTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("EntryText.Length", converter: dataHasBeenEntered, source: SettingsEntryCompany), Value = "true" });
            enableTrigger.Conditions.Add(new BindingCondition { Binding = new Binding("IsBusy"), Value = "false" });
            enableTrigger.Setters.Add(new Setter { Property = VisualElement.IsEnabledProperty, Value = true });
            UpdateBtnSettings.Triggers.Add(enableTrigger);
            SettingsStackLayoutContent.Children.Add(UpdateBtnSettings);

            Content = SettingsStackLayoutContent;
        }

        private static CustomEntryForText CreateTextEntry(string automationId, string headerKey, string placeholderKey, string textPath)
        {
            var entry = new CustomEntryForText();
            entry.AutomationId = automationId;
            entry.SetBinding(CustomEntryForText.HeaderLabelTextProperty, Translate(headerKey));
            entry.SetBinding(CustomEntryForText.EntryPlaceHolderTextProperty, Translate(placeholderKey));
            entry.ImagePathValidationErrorIcon = (string)GetResource("ErrorIcon");
            entry.SetBinding(CustomEntryForText.EntryTextProperty, new Binding(textPath));
            // Each entry starts with no validation error, so the enable trigger's false conditions
            // can be met.
            entry.SetValue(CustomEntryForText.ValidationErrorProperty, false);
            return entry;
        }

        private static BindingBase Translate(string key)
        {
            // No XAML service provider is given here, and the returned binding feeds the label,
            // title and placeholder text.
            return new TranslateExtension { Text = key }.ProvideValue(null);
        }

        private static object GetResource(string key)
        {
            // Only the application-wide dictionary is searched.
            return Application.Current.Resources[key];
        }
    }
}
