using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.Omega.UI.Validation.Tools.ScanBusDevices 
{
	/// <summary>
	/// Logique d'interaction pour ScanBusDevicesView.xaml
	/// </summary>
	public partial class ScanBusDevicesView : UserControl
	{
		private ScanBusDevicesViewModel viewModel;

		public ScanBusDevicesView()
		{
			InitializeComponent();
			Loaded += OnLoaded;
			IsVisibleChanged += OnIsVisibleChanged;
		}

		/// <summary>
		/// Gère l'événement de "chargement" de la vue.
		/// </summary>
		/// <param name="sender">Source de l'événement.</param>
		/// <param name="routedEventArgs">Arguments de l'événement.</param>
		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs) 
		{
			// The DataContext is read once, on Loaded, and the cast throws unless it is a
			// ScanBusDevicesViewModel. The hide handler uses this field, so it depends on Loaded
			// having run first.
			viewModel = (ScanBusDevicesViewModel) DataContext;
		}

		/// <summary>
		/// Gère le "changement de visibilité" de la vue.
		/// <para>
		/// Dès que la vue devient non visible, la méthode "LeaveView" de Viewmodel est appelée.
		/// </para>
		/// </summary>
		/// <param name="sender">Source de l'événement.</param>
		/// <param name="dependencyPropertyChangedEventArgs">Arguments de l'événement.</param>
		private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs) 
		{
			// LeaveView runs only when the view is hidden. Showing the view again calls nothing on
			// the view model.
			if ((bool) dependencyPropertyChangedEventArgs.NewValue == false) 
			{
				viewModel.LeaveView();
			}
		}

		/// <summary>
		/// Redimensionne les colonnes du tableau des actions trouvées lors du scan
		/// en fonction de la visibilité du tableau de l'historique des actions sur le bus.
		/// </summary>
		/// <param name="sender">Objet à l'origine de l'événement.</param>
		/// <param name="e">Paramètres de l'événement.</param>
		private void FoundDevicesGrid_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue == null)
			{
				return;
			}

			if(!(bool)e.NewValue)
			{
				// With the found grid hidden, its column collapses and the other two split the
				// width 50/50.
				ScanLineResultsGrid.ColumnDefinitions[0].Width = new GridLength(0);
				ScanLineResultsGrid.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
				ScanLineResultsGrid.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
			}
			else
			{
				ScanLineResultsGrid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
				ScanLineResultsGrid.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
				// Columns 0, 2 and 4 hold the found, missing and unknown grids. With the found
				// grid shown, the star ratio is 1 : 1 : 0.5, so each column gets 40%, 40% and 20%
				// of the width.
				ScanLineResultsGrid.ColumnDefinitions[4].Width = new GridLength(0.5, GridUnitType.Star);
			}
		}

		/// <summary>
		/// Redimensionne les colonnes du tableau des adresses physiques trouvés lors du scan
		/// en fonction de la visibilité de ce même tableau.
		/// </summary>
		/// <param name="sender">Objet à l'origine de l'événement.</param>
		/// <param name="e">Paramètres de l'événement.</param>
		private void MissingDevicesGrig_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue == null)
			{
				return;
			}

			if (!(bool)e.NewValue)
			{
				ScanLineResultsGrid.ColumnDefinitions[2].Width = new GridLength(0);
			}
			else
			{
				ScanLineResultsGrid.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
			}
		}

		/// <summary>
		/// Redimensionne les colonnes du tableau des adresses physiques inconnues trouvées lors du scan
		/// en fonction de la visibilité de ce même tableau.
		/// </summary>
		/// <param name="sender">Objet à l'origine de l'événement.</param>
		/// <param name="e">Paramètres de l'événement.</param>
		private void UnknownDevicesGrid_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.NewValue == null)
			{
				return;
			}

			bool isDataGridVisible = (bool)e.NewValue;
			
			if(!isDataGridVisible)
			{
				ScanLineResultsGrid.ColumnDefinitions[4].Width = new GridLength(0);
			}
			else
			{
				// This mirrors the 0.5 star weight set when the found grid becomes visible. Keep
				// both handlers in step when changing these weights.
				if(isDataGridVisible && FoundDevicesGrid.Visibility == Visibility.Visible)
				{
					ScanLineResultsGrid.ColumnDefinitions[4].Width = new GridLength(0.5, GridUnitType.Star);
				}
				else
				{
					ScanLineResultsGrid.ColumnDefinitions[4].Width = new GridLength(1, GridUnitType.Star);
				}
			}
		}
	}
}
