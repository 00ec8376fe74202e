/*
 * Receives grower, contract term and contract type IDs as Shell navigation query parameters,
 * URL-unescapes each into a backing string and raises property change. When the page appears, it
 * parses the three strings to integers and hands them to a new PaymentScheduleViewModel set as the
 * binding context.
 */
using GarsaLix.ViewModels.Handler.Contract;
using GarsaLix.UserControl;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;

namespace GarsaLix.Views.Handler.Contract
{
    [QueryProperty(nameof(GrowerID), "growerID")]
    [QueryProperty(nameof(ContractTermID), "contractTermID")]
    [QueryProperty(nameof(ContractTypeID), "contractTypeID")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentSchedulePage : BasePage
    {
        /// <summary>
        /// Backing fields hold the unescaped query values and stay null until the matching query
        /// parameter is applied.
        /// </summary>
        string _growerID;
        string _contractTermID;
        string _contractTypeID;
        public PaymentSchedulePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on every appearance, so returning to the page replaces the binding context with a
        /// fresh view model built from the current IDs.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Convert.ToInt32 turns a null ID into 0, turns "12" into 12 and throws
            // FormatException for non-integer text.
            BindingContext = new PaymentScheduleViewModel(Convert.ToInt32(GrowerID), Convert.ToInt32(ContractTermID), Convert.ToInt32(ContractTypeID));
        }

        public string GrowerID
        {
            get => _growerID;
            set
            {
                // Compares the raw incoming value against the stored unescaped one, so an escaped
                // value such as "a%20b" never matches "a b" and is unescaped again.
                if (string.Equals(_growerID, value, StringComparison.Ordinal))
                    return;
                _growerID = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }

        public string ContractTermID
        {
            get => _contractTermID;
            set
            {
                if (string.Equals(_contractTermID, value, StringComparison.Ordinal))
                    return;
                _contractTermID = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }
        public string ContractTypeID
        {
            get => _contractTypeID;
            set
            {
                if (string.Equals(_contractTypeID, value, StringComparison.Ordinal))
                    return;
                _contractTypeID = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }
    }
}
