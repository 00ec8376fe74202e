/*
 * Shows a pool product page for one grower, contract term and contract type, whose identifiers
 * arrive as Shell navigation query parameters. Each setter unescapes its URI-encoded value and
 * raises a change notification. Each time the page appears, OnAppearing turns the three strings
 * into integers and builds a new PoolProductViewModel as the binding context, so the parameters
 * must be set before the page appears.
 */
using Xamarin.Forms;

using System;
using Xamarin.Forms.Xaml;
using GarsaLix.ViewModels;
using GarsaLix.ViewModels.Handler.Contract;

namespace GarsaLix.Views.Handler.Contract
{
    [QueryProperty(nameof(GrowerID), "growerID")]
    [QueryProperty(nameof(ContractTermID), "contractTermID")]
    [QueryProperty(nameof(ContractTypeID), "contractTypeID")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PoolProductPage : BasePage
    {
        string _growerID;
        public string GrowerID
        {
            get 
            {
                return _growerID;
            }
            set 
            {
                // Skips the update when the incoming text matches the stored one exactly, by
                // ordinal comparison.
                if (string.Equals(_growerID, value, StringComparison.Ordinal))
                {
                    return;
                }

                _growerID = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }

        string _contractTermID;
        public string ContractTermID
        {
            get
            {
                return _contractTermID;
            }
            set
            {
                if (string.Equals(_contractTermID, value, StringComparison.Ordinal))
                {
                    return;
                }

                _contractTermID = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }

        string _contractTypeID;
        public string ContractTypeID
        {
            get
            {
                return _contractTypeID;
            }
            set
            {
                if (string.Equals(_contractTypeID, value, StringComparison.Ordinal))
                {
                    return;
                }

                _contractTypeID = Uri.UnescapeDataString(value);
                OnPropertyChanged();
            }
        }
        public PoolProductPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Convert.ToInt32 turns a null identifier into 0 and throws FormatException on
            // non-numeric text such as "12a".
            BindingContext = new PoolProductViewModel(Convert.ToInt32(GrowerID), Convert.ToInt32(ContractTermID), Convert.ToInt32(ContractTypeID));
           
        }
    }
}
