/*
 * Shell navigation fills the grower ID and name from the "growerID" and "growerName" query
 * parameters, and each time the page appears it binds a new contract view model built from them.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GarsaLix.Views.Handler.Contract
{
  [QueryProperty(nameof(GrowerName), "growerName")]
  [QueryProperty(nameof(GrowerID), "growerID")]
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class ContractPage : BasePage
  {
    string _growerID;
    public string GrowerID
    {
      get => _growerID;
      set
      {
        if (_growerID != value)
        {
          // Query values arrive URI-escaped, so "A%20B" is stored as "A B".
          _growerID = Uri.UnescapeDataString(value);
          OnPropertyChanged(nameof(GrowerID));
        }
      }
    }

    string _growerName;
    public string GrowerName
    {
      get => _growerName;
      set
      {
        if (_growerName != value)
        {
          _growerName = Uri.UnescapeDataString(value);
          OnPropertyChanged(nameof(GrowerName));
        }
      }
    }

    public ContractPage()
    {
      InitializeComponent();
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      // Convert.ToInt32 turns a null ID into 0 and throws FormatException on non-numeric text.
      BindingContext = new ViewModels.Handler.Contract.ContractViewModel(Convert.ToInt32(GrowerID), GrowerName);
    }
  }
}
