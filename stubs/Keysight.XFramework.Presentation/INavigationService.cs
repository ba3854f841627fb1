// Stand-in for the framework's navigation service: which panel, result set and result are selected.
namespace Keysight.XFramework.Presentation
{
    public interface INavigationService
    {
        IViewModel SelectedResultSet { get; }

        IViewModel SelectedResult { get; set; }

        /// <summary>The view model at the locator, or null.</summary>
        IViewModel GetViewModel(Locator locator);

        /// <summary>Selects the view model at the locator: a result set, a result, or else a panel to activate.</summary>
        void Select(Locator locator);

        void SelectMainPanel(IViewModel mainPanel, bool activate);
    }
}
