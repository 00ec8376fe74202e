/*
 * Lists a grower's certificates for the current crop year without inventories and flags whether
 * any records exist and whether any certificate excludes shell. Each certificate has two commands:
 * one fetches and opens its scan image, and the other routes to the bins page with the certificate
 * ID.
 */
using MIVETIX.DataModels.Read.Handler;
using GarsaLix.Views;
using GarsaLix.Views.Handler;
using GarsaLix.Views.Handler.USDA;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GarsaLix.ViewModels.Handler.USDA
{
    public class USDAViewModel : BaseViewModel
    {
        private int _growerID;
		/// <summary>
		/// The title uses the grower name as given, and the subtitle reads CropYear once at
		/// construction.
		/// </summary>
		public USDAViewModel(int growerID, string growerName)
		{
			Title = growerName;
			Subtitle = $"USDAs {CropYear}";
			_growerID = growerID;
        }

        private IEnumerable<USDACertificate> _usdas;
        public IEnumerable<USDACertificate> USDAs
        {
            get => _usdas;
			set
			{
				if (Equals(USDAs, value)) return;
				_usdas = value;
				NotifyPropertyChanged(nameof(USDAs));
            }
        }

		private bool _showFootnote;
		public bool ShowFootnote
		{
			get => _showFootnote;
			set
			{
				if (_showFootnote == value) return;
				_showFootnote = value;
				NotifyPropertyChanged(nameof(ShowFootnote));
			}
		}

        protected override async Task LoadData()
        {
            USDAs = await HandlerApiRequest.PerformRequestAsync<IEnumerable<USDACertificate>>(
                Globals.HandlerID, "grower/{0}/USDACertificates?cropYear={1}&withInventories={2}", _growerID, Globals.CropYear, false);

            RecordsExist = USDAs != null && USDAs.Count() > 0;
            // The footnote shows when at least one certificate has ExcludingShell set; a null list
            // hides it.
            ShowFootnote = USDAs != null && USDAs.Any(x => x.ExcludingShell);
        }

        public ICommand ShowScanCommand
        {
            get => new Command(async param =>
            {
                try
                {
                    IsLoading = true;
                    // The parameter is expected to be a USDACertificate, and only its ID is sent.
                    var id = (param as USDACertificate).ID;

                    var image = await HandlerApiRequest.PerformRequestAsync<USDAImage>(Globals.HandlerID, "USDACertificates/{0}?mediaID=s", id);
                    // The viewer title uses the certificate number from the image response, not
                    // from the list row.
                    var mediaVM = new MediaViewerViewModel(image.ImageData, $"USDA # {image.CertificateNumber}");

                    await Application.Current.MainPage.Navigation.PushAsync(new MediaViewer(mediaVM));
                }
                catch (GarsaLix.ApiResponseException e)
                {
                    await Application.Current.MainPage?.DisplayAlert("Error", e.Message, "OK");
                }
                catch (Exception)
                {
                    // A missing or empty image (no scan) lands here.
                    await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
                }
                finally
                {
                    // Runs on every path, so a failed request does not leave the spinner on.
                    IsLoading = false;
                }
            });
        }

        public ICommand ShowBinsCommand
        {
            get => new Command(async param =>
            {
                var id = (param as USDACertificate).ID;
                // BinsViewModel then fetches the certificate by this ID to read its bins.
                await Shell.Current.GoToAsync($"{nameof(Handler)}/{nameof(BinsPage)}?usdaID={id}");
            });
        }
    }
}
