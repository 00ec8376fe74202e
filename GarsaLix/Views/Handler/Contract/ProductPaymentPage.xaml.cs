/*
 * Page that receives a pool product, a variety and a product type as Shell query parameters and
 * binds a ProductPaymentViewModel built from them. Each query value is URL-unescaped as it is
 * stored, and the PoolProduct value is read as JSON. The view model is created in OnAppearing,
 * which relies on the query properties being set before the page appears, and a fresh view model
 * replaces the binding context each time it does.
 */
using MIVETIX.DataModels.Read.Handler;
using GarsaLix.ViewModels.Handler.Contract;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views.Handler.Contract
{
    [QueryProperty(nameof(Variety), "variety"), QueryProperty(nameof(ProductType), "productType"), QueryProperty(nameof(PoolProduct), "poolProduct")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductPaymentPage : BasePage
    {
        string _variety;
        string _productType;
        string _poolProduct;

        public ProductPaymentPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // JsonConvert turns the unescaped PoolProduct string into the PoolProduct data model,
            // while Variety and ProductType are passed as plain strings.
            this.BindingContext = new ProductPaymentViewModel(JsonConvert.DeserializeObject<PoolProduct>(PoolProduct), Variety, ProductType);
        }

        public string Variety
        {
            get
            {
                return _variety;
            }
            set
            {
                if (string.Equals(_variety, value, StringComparison.Ordinal))
                {
                    return;
                }
                // Uri.UnescapeDataString turns percent escapes back into characters before
                // storing, for example %20 into a space.
                _variety = Uri.UnescapeDataString(value);
                this.OnPropertyChanged(nameof(Variety));
            }
        }

        public string ProductType
        {
            get
            {
                return _productType;
            }
            set
            {
                if (string.Equals(_productType, value, StringComparison.Ordinal))
                {
                    return;
                }
                _productType = Uri.UnescapeDataString(value);
                this.OnPropertyChanged(nameof(ProductType));
            }
        }

        public string PoolProduct
        {
            get
            {
                return _poolProduct;
            }
            set
            {
                if (string.Equals(_poolProduct, value, StringComparison.Ordinal))
                {
                    return;
                }
                _poolProduct = Uri.UnescapeDataString(value);
                this.OnPropertyChanged(nameof(PoolProduct));
            }
        }
    }
}
