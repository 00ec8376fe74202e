/*
 * Loads one contract term by grower, term ID and type for the crop year and exposes its scheduled
 * payments, with the formatted contract ID as the page title.
 */
using MIVETIX.DataModels.Read.Handler;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace GarsaLix.ViewModels.Handler.Contract
{
    public class PaymentScheduleViewModel: BaseViewModel
    {
        private int _growerID;
        private int _contractTermID;
        private int _contractTypeID;

        private IEnumerable<ScheduledPayment> _payments;
        public IEnumerable<ScheduledPayment> Payments
        {
            get { return _payments; }
            set
            {
                if (Equals(Payments, value))
                    return;

                _payments = value;
                NotifyPropertyChanged();
            }
        }

        public PaymentScheduleViewModel(int growerID, int contractTermID, int contractTypeID)
        {
            _growerID = growerID;
            _contractTermID = contractTermID;
            _contractTypeID = contractTypeID;
        }

        protected override async Task LoadData()
        {
            // The doubled braces leave literal {0} to {3} placeholders in the path, matched in
            // order by the grower, term, type and crop year arguments.
            var term = await HandlerApiRequest.PerformRequestAsync<ContractTerm>(Globals.HandlerID, $"grower/{{0}}/ContractsV2/{{1}}/{{2}}?cropYear={{3}}", _growerID, _contractTermID, _contractTypeID, Globals.CropYear);

            // A null formatted ID gives an empty title.
            Title = term.FormattedContractID ?? "";
            Subtitle = $"Payment Schedule {CropYear}";

            Payments = term.Payments;
        }
    }
}
