/*
 * Loads a grower's contract terms for the crop year and routes a tapped term to its detail page.
 * LoadData fetches the pool product feature access before the terms, because SetContractTerms
 * reads that access to flag type 2 terms. ShowDetailsCommand checks the same access again on tap,
 * sending type 2 terms to the pool product page unless they are disabled, and every other type to
 * the payment schedule page.
 */
using MIVETIX.DataModels.Read.Handler;
using GarsaLix.Views;
using GarsaLix.Views.Handler.Contract;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GarsaLix.ViewModels.Handler.Contract
{
    public class ContractViewModel : BaseViewModel
    {
        /// <summary>
        /// Set once in the constructor and used both in the contracts request path and in the
        /// navigation query strings.
        /// </summary>
        private int _growerID;
        private ObservableCollection<ContractTerm> _contractTerms;
        public ObservableCollection<ContractTerm> ContractTerms
        {
            get { return _contractTerms; }
            set
            {
                if (Equals(ContractTerms, value))
                    return;

                _contractTerms = value;
                NotifyPropertyChanged();
            }
        }

        // Access permission for viewing pool product
        private GrowerFeatureAccess _growerPoolProductFeatureAccess;
        public GrowerFeatureAccess GrowerPoolProductFeatureAccess
        {
            get { return _growerPoolProductFeatureAccess; }
            set
            {
                if (Equals(_growerPoolProductFeatureAccess, value))
                    return;

                _growerPoolProductFeatureAccess = value;
                NotifyPropertyChanged();
            }
        }

        public ContractViewModel(int growerID, string growerName)
        {
            _growerID = growerID;
            Title = growerName;
            Subtitle = $"Contracts {CropYear}";
        }
        // Pool Product portal feature ID = 3
        private const int POOLCONTRACTPRICEVIEW = 3;

        protected override async Task LoadData()
        {
            GrowerPoolProductFeatureAccess = await HandlerApiRequest.PerformRequestAsync<GrowerFeatureAccess>(Globals.HandlerID, $"features/{{0}}?cropYear={{1}}", POOLCONTRACTPRICEVIEW, Globals.CropYear);
            var terms = await HandlerApiRequest.PerformRequestAsync<IEnumerable<ContractTerm>>(Globals.HandlerID,$"grower/{{0}}/ContractsV2?cropYear={{1}}", _growerID, Globals.CropYear);
            SetContractTerms(terms);

            // RecordsExist is true only when at least one term came back; a null collection counts
            // as none.
            RecordsExist = ContractTerms != null && ContractTerms.Count() > 0;
        }

        /// <summary>
        /// Marks each type 2 term as pool product disabled only when feature access exists and its
        /// Disable value is true; a null Disable counts as false, and no term is set back to false
        /// here. terms must not be null, since foreach would throw.
        /// </summary>
        private void SetContractTerms(IEnumerable<ContractTerm> terms)
        {
            foreach (var term in terms)
            {
                if (term.ContractTypeID == 2)
                {
                    if (GrowerPoolProductFeatureAccess != null)
                    {
                        if (GrowerPoolProductFeatureAccess.Disable.GetValueOrDefault())
                        {
                            term.DisablePoolProduct = true;
                        }
                    }
                }
            }
            ContractTerms = new ObservableCollection<ContractTerm>(terms);
        }

        public ICommand ShowDetailsCommand
        {
            get
            {
                return new Command(async param =>
                {
                    // A null parameter does nothing.
                    if (param == null)
                        return;

                    // Any non-null parameter must be a ContractTerm, or the cast throws.
                    var term = (ContractTerm)param;

                    if (term.ContractTypeID == 2)
                    {
                        if (GrowerPoolProductFeatureAccess != null)
                        {
                            if (GrowerPoolProductFeatureAccess.Disable.GetValueOrDefault())
                            {
                                // The disabled check runs at tap time against the access loaded by
                                // LoadData, so a null access lets navigation go ahead.
                                await Application.Current.MainPage?.DisplayAlert("Disabled", "Your handler has disabled the feature", "OK");
                                return;
                            }
                        }
                        // The query carries the grower, term and type IDs, the three values the
                        // pool product and payment schedule view models take in their
                        // constructors.
                        await Xamarin.Forms.Shell.Current.GoToAsync($"Handler/{nameof(PoolProductPage)}?growerID={_growerID}&contractTermID={term.ID}&contractTypeID={term.ContractTypeID}");
                    }
                    else
                    {
                        await Xamarin.Forms.Shell.Current.GoToAsync($"Handler/{nameof(PaymentSchedulePage)}?growerID={_growerID}&contractTermID={term.ID}&contractTypeID={term.ContractTypeID}");
                    }

                });
            }
        }
    }
}
