/*
 * Shows the payment items of a pool product that is handed over whole, with no request of its own;
 * the title joins variety and product type, so "A" and "B" give "A - B".
 */
using MIVETIX.DataModels.Read.Handler;
using System.Collections.Generic;
using Xamarin.Forms;

namespace GarsaLix.ViewModels.Handler.Contract
{
    public class ProductPaymentViewModel : BaseViewModel
    {
        private IEnumerable<PoolPaymentItem> _poolPaymentItems;
        public IEnumerable<PoolPaymentItem> PoolPaymentItems
        {
            get
            {
                return _poolPaymentItems;
            }
            set
            {
                if (Equals(PoolPaymentItems, value))
                    return;

                _poolPaymentItems = value;
                NotifyPropertyChanged();
            }
        }

        public ProductPaymentViewModel(PoolProduct poolProduct, string variety, string productType)
        {
            Title = variety + " - " + productType;
            Subtitle = $"Payments {CropYear}";

            // poolProduct must not be null here.
            PoolPaymentItems = poolProduct.PoolPaymentItems;
        }
    }
}
