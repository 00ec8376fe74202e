/*
 * Loads the pool products of one contract term and navigates to a product's payment page as soon
 * as one is selected. LoadData fills PoolProducts from the term request; the SelectedProduct
 * setter then calls LoadPayments, which serializes the whole product into the navigation query
 * string.
 */
using MIVETIX.DataModels.Read.Handler;
using GarsaLix.Views;
using GarsaLix.Views.Handler.Contract;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GarsaLix.ViewModels.Handler.Contract
{
    public class PoolProductViewModel : BaseViewModel
    {
        private int _contractTermID;
        private int _contractTypeID;
        private int _growerID;
        private PoolProduct _selectedProduct;

        public PoolProductViewModel(int growerID, int contractTermID, int contractTypeID)
        {
            _growerID = growerID;
            _contractTermID = contractTermID;
            _contractTypeID = contractTypeID;
        }

        public PoolProduct SelectedProduct
        {
            get
            {
                return _selectedProduct;
            }
            set
            {
                // Selecting the same product again returns here without navigating a second time.
                if (Equals(_selectedProduct, value))
                   return;

                 _selectedProduct = value;
                NotifyPropertyChanged();

                // Navigation starts from the setter itself, and the setter does not wait for it to
                // finish.
                LoadPayments(value);
            }
        }

        /// <summary>
        /// async void lets the property setter start navigation without awaiting it.
        /// </summary>
        private async void LoadPayments(PoolProduct poolProduct)
        {
            // A null selection does not navigate.
            if (poolProduct == null)
                return;

            // The whole product is passed as JSON in the query string, alongside variety and
            // product type for the next page's title, each escaped as the page unescapes them.
            var serializedProduct = JsonConvert.SerializeObject(poolProduct);
            await Xamarin.Forms.Shell.Current.GoToAsync($"Handler/{nameof(ProductPaymentPage)}?poolProduct=" + Uri.EscapeDataString(serializedProduct) + "&variety=" + Uri.EscapeDataString(poolProduct.Variety ?? "") + "&productType=" + Uri.EscapeDataString(poolProduct.ProductType ?? ""));
        }

        private IEnumerable<PoolProduct> _poolProducts;
        public IEnumerable<PoolProduct> PoolProducts
        {
            get { return _poolProducts; }
            set
            {
                if (Equals(PoolProducts, value))
                    return;

                _poolProducts = value;
                NotifyPropertyChanged();
            }
        }

        protected override async Task LoadData()
        {
            var term = await HandlerApiRequest.PerformRequestAsync<ContractTerm>(Globals.HandlerID, $"grower/{{0}}/ContractsV2/{{1}}/{{2}}?cropYear={{3}}", _growerID, _contractTermID, _contractTypeID, Globals.CropYear);
            // A null formatted ID leaves the title as " - Seasonal Pool", since string
            // concatenation treats null as empty.
            Title = term.FormattedContractID + " - Seasonal Pool";
            PoolProducts = term.PoolProducts;
        }
    }
}
