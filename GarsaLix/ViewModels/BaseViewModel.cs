/*
 * Base view model for Xamarin.Forms pages that raises PropertyChanged for its bindable properties
 * and runs a load cycle around the overridable LoadData. OnViewLoaded, reached through
 * NotifyLoaded, and Refresh both set IsLoading, await LoadData, show an alert on the main page if
 * it fails, and clear IsLoading in a finally block. IsContentVisible is derived from IsLoading and
 * RecordsExist, so the setters of those two also announce it. Subclasses supply data by overriding
 * LoadData and use SetProperty or NotifyPropertyChanged for their own properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GarsaLix.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public BaseViewModel()
        {
        }

        bool _isLoading;

        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                if (_isLoading == value)
                {
                    return;
                }
                _isLoading = value;
                NotifyPropertyChanged(nameof(IsLoading));
                // IsContentVisible has no setter, so bindings to it refresh only when this extra
                // notification is raised.
                NotifyPropertyChanged(nameof(IsContentVisible));
            }
        }

        string title = string.Empty;

        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                // An unchanged title returns here, before SetProperty repeats the test with the
                // default comparer.
                if (string.Equals(title, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetProperty(ref title, value);
            }
        }

        /// <summary>
        /// Starts true, so IsContentVisible is true before any load has run.
        /// </summary>
        bool _recordsExist = true;

        public bool RecordsExist
        {
            get
            {
                return _recordsExist;
            }
            set
            {
                if (_recordsExist == value)
                {
                    return;
                }
                _recordsExist = value;
                NotifyPropertyChanged(nameof(RecordsExist));
                NotifyPropertyChanged(nameof(IsContentVisible));
            }
        }

        string smallLogoPath = Globals.SmallLogoPath;

        public string SmallLogoPath
        {
            get
            {
                return smallLogoPath;
            }
            set
            {
                if (string.Equals(smallLogoPath, value, StringComparison.Ordinal))
                {
                    return;
                }
                smallLogoPath = value;
                NotifyPropertyChanged(nameof(SmallLogoPath));
            }
        }

        int cropYear = Globals.CropYear;

        public int CropYear
        {
            get
            {
                return cropYear;
            }
            set
            {
                if (cropYear == value)
                {
                    return;
                }

                cropYear = value;
                NotifyPropertyChanged(nameof(CropYear));
            }
        }

        /// <summary>
        /// Formatted once from Globals.CropYear when the instance is built; setting CropYear later
        /// leaves Subtitle unchanged.
        /// </summary>
        string subtitle = string.Format("{0}", Globals.CropYear);

        public string Subtitle
        {
            get
            {
                return subtitle;
            }
            set
            {
                if (string.Equals(subtitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                subtitle = value;
                NotifyPropertyChanged(nameof(Subtitle));
            }
        }

        public bool IsContentVisible
        {
            get
            {
                // Example: not loading and records present gives true; loading or no records gives
                // false.
                return !IsLoading && RecordsExist;
            }
        }

        string loadingText = "Loading . . .";

        public string LoadingText
        {
            get
            {
                return loadingText;
            }
            set
            {
                if (string.Equals(loadingText, value, StringComparison.Ordinal))
                {
                    return;
                }
                loadingText = value;
                NotifyPropertyChanged(nameof(LoadingText));
            }
        }

        /// <summary>
        /// The default completes at once with nothing loaded; any exception an override throws is
        /// caught by OnViewLoaded or Refresh.
        /// </summary>
        protected virtual Task LoadData()
        {
            return Task.FromResult(0);
        }

        /// <summary>
        /// async void, so NotifyLoaded cannot await it; the finally block clears IsLoading on the
        /// success path and on both error paths.
        /// </summary>
        protected async virtual void OnViewLoaded()
        {

            IsLoading = true;
            try
            {
                await LoadData();
            }
            catch (GarsaLix.ApiResponseException ex)
            {
                Console.WriteLine(ex);
                // API failures show the exception's own message, and the return still runs the
                // finally block.
                await Application.Current.MainPage?.DisplayAlert("Error", ex.Message, "OK");
                return;
            }
            catch (Exception ex)
            {
                // Any other exception gets a generic alert and is passed to
                // Services.ErrorHandling.Log with this view model's ToString as context.
                await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
                Services.ErrorHandling.Log(ex, this.ToString());
                return;
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Same cycle as OnViewLoaded, but it returns a Task so the command can await it, and other
        /// exceptions are alerted without being logged.
        /// </summary>
        protected async virtual Task Refresh()
        {
            IsLoading = true;
            try
            {
                await LoadData();
                return;
            }
            catch (GarsaLix.ApiResponseException ex)
            {
                await Application.Current.MainPage?.DisplayAlert("Error", ex.Message, "OK");
                return;
            }
            catch (Exception)
            {
                await Application.Current.MainPage?.DisplayAlert("Error", "An error has occurred", "OK");
                return;
            }
            finally
            {
                IsLoading = false;
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                // Each read of this property builds a new Command that wraps Refresh.
                return new Command(async () => await Refresh());
            }
        }

        internal virtual void NotifyLoaded()
        {
            // Returns as soon as OnViewLoaded reaches its first await.
            OnViewLoaded();
        }

        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Returns false and raises nothing when the values are equal under
        /// EqualityComparer&lt;T&gt;.Default; otherwise it stores the value, runs onChanged before
        /// notifying, and returns true. CallerMemberName supplies the calling property's name.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName]string propertyName = "", Action onChanged = null)
        {
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            NotifyPropertyChanged(propertyName);
            return true;
        }

        protected void NotifyPropertyChanged([CallerMemberName]string propertyName = "")
        {
            // Does nothing when PropertyChanged has no subscribers.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
