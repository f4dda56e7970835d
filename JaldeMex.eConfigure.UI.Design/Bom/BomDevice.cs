/*
 * Presents one bus device's catalog references as a chain of pickers: range, then design
 * (assortment), then colour, then finition, whose values are reference ids. UpdateConfiguration
 * builds every list from the device's current reference. After that, the object listens to its own
 * change events, so setting a selection refills the next list and selects its first entry. The
 * chain ends by storing the chosen reference on the device and saving it. ApplyColor switches the
 * reference by English colour key and then rebuilds all lists.
 */
using NLog;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services;
using AppSettings = JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.Extension;
using Welsaria.Omega.Core.Library;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Library.Products;
using Welsaria.Omega.Core.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;

namespace JaldeMex.Omega.UI.Design.Bom
{
	public class BomDevice : NotifyPropertyChangedBase
	{
		protected static int id;
		private ObservableCollection<string> rangesCollection;
		private string selectedRange;
		private ObservableCollection<string> designsCollection;
		private string selectedDesign;
		private ObservableCollection<BomDeviceColorModel> colorsCollection;
		private BomDeviceColorModel selectedColor;
		private ObservableCollection<string> finitionsCollection;
		private string selectedFinition;
		private ImageSource icon;
		private string model;

		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
			
		public BusDevice CoreBusObject;

		public string DroppedLoadName
		{
			get;
		}

		public string ParentName
		{
			get; private set;
		}

		public string Label
		{
			get; private set;
		}

		public ImageSource Icon
		{
			get => this.icon;
			set
			{
				this.icon = value;
				base.OnPropertyChanged("Icon");
			}
		}

		public string Model
		{
			get => this.model;
			set
			{
				this.model = value;
				base.OnPropertyChanged("Model");
			}
		}
		public ObservableCollection<string> RangesCollection
		{
			get => this.rangesCollection;
			set
			{
				this.rangesCollection = value;
				base.OnPropertyChanged("RangesCollection");
			}
		}
		public string SelectedRange
		{
			get => this.selectedRange;
			set
			{
				this.selectedRange = value;
				base.OnPropertyChanged("SelectedRange");
			}
		}
		public ObservableCollection<string> DesignsCollection
		{
			get => this.designsCollection;
			set
			{
				this.designsCollection = value;
				base.OnPropertyChanged("DesignsCollection");
			}
		}
		public string SelectedDesign
		{
			get => this.selectedDesign;
			set
			{
				this.selectedDesign = value;
				base.OnPropertyChanged("SelectedDesign");
			}
		}
		public ObservableCollection<BomDeviceColorModel> ColorsCollection
		{
			get => this.colorsCollection;
			set
			{
				this.colorsCollection = value;
				base.OnPropertyChanged("ColorsCollection");
			}
		}
		public BomDeviceColorModel SelectedColor
		{
			get => this.selectedColor;
			set
			{
				this.selectedColor = value;
				base.OnPropertyChanged("SelectedColor");
			}
		}
		public ObservableCollection<string> FinitionsCollection
		{
			get => this.finitionsCollection;
			set
			{
				this.finitionsCollection = value;
				base.OnPropertyChanged("FinitionsCollection");
			}
		}
		public string SelectedFinition
		{
			get => this.selectedFinition;
			set
			{
				this.selectedFinition = value;
				base.OnPropertyChanged("SelectedFinition");
			}
		}

		public BomDevice(BusDevice bus)
		{
			var busObject = bus.CatalogProduct;

			CoreBusObject = bus;
			DroppedLoadName = bus.Name;
			
			Model = busObject.Model;
			Label = LocalizationManager.Label(busObject);

			var domain = bus.Domain;

			// ParentName stays null when the device has no domain; otherwise it is the domain's
			// short path and the device name joined by " - ".
			if(domain != null)
				ParentName = domain.GetShortPath(true, " - ") + " - " + DroppedLoadName;

			// UpdateConfiguration runs before the handler is attached below, so its setters only
			// notify bindings and do not start the cascade of refills and saves.
			UpdateConfiguration();

			this.PropertyChanged += OnPropertyChanged;
		}

		/// <summary>
		/// Each Selected setter notifies even when the value is unchanged, so any assignment runs
		/// the rest of the chain: range refills designs, design refills colours, colour refills
		/// finitions.
		/// </summary>
		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case nameof(SelectedRange):
					UpdateDesign();
					break;
				case nameof(SelectedDesign):
					UpdateColors();
					break;
				case nameof(SelectedColor):
					UpdateFinitions();
					break;
				case nameof(SelectedFinition):
					// FirstOrDefault gives null when no reference has this Id, and that null is
					// assigned and saved as the device reference.
					var finition = CoreBusObject.CatalogProduct.References.FirstOrDefault(r => r.Id == SelectedFinition);
					CoreBusObject.Reference = finition;
					this.CoreBusObject.Save();
					UpdateIcon();
					break;
			}
		}
		private void UpdateDesign()
		{
			// Outside the US catalog the design list is not rebuilt; colours are refilled straight
			// from the current range and design.
			if (AppSettings.CountryCatalog.Instance.CatalogLocalization != AppSettings.CountryCode.US)
			{
				UpdateColors();
				return;
			}

			var assortments = new ObservableCollection<string>();

			// Setting SelectedDesign after this list is built cascades into UpdateColors.
			foreach (var ass in CoreBusObject.CatalogProduct.References.Where(r => r.Range == SelectedRange).Select(r => r.Assortment).Distinct())
			{
				assortments.AddSorted(ass);
			}

			DesignsCollection = new ObservableCollection<string>(assortments);
			SelectedDesign = DesignsCollection.FirstOrDefault();
		}
		private void UpdateColors()
		{
			var colors = new ObservableCollection<BomDeviceColorModel>();

			// DistinctBy on Key keeps one model per English colour key. An empty result leaves
			// SelectedColor null, which makes UpdateFinitions return early.
			foreach (var color in CoreBusObject.CatalogProduct.References.Where(r => r.Range == SelectedRange && r.Assortment == SelectedDesign).Select(r => new BomDeviceColorModel(r)).DistinctBy(c => c.Key))
			{
				colors.AddSorted(color);
			}

			ColorsCollection = new ObservableCollection<BomDeviceColorModel>(colors);
			SelectedColor = ColorsCollection.FirstOrDefault();
		}
		private void UpdateFinitions()
		{
			// With no colour, the finition list and selection keep their previous values.
			if (SelectedColor == null)
				return;

			var finitions = new ObservableCollection<string>();

			foreach (var item in CoreBusObject.CatalogProduct.References.Where(r => r.Range == SelectedRange && r.Assortment == SelectedDesign && LocalizationManager.Color(r) == SelectedColor.LocValue).Distinct().Select(r => r.Id))
			{
				finitions.AddSorted(item);
			}

			FinitionsCollection = new ObservableCollection<string>(finitions);
			SelectedFinition = FinitionsCollection.FirstOrDefault();
		}


		private void UpdateIcon()
		{
			var reference = CoreBusObject.Reference;
			// Falls back to the first catalog reference's image when the device has no reference;
			// with no references at all, null is passed to LoadImage.
			Icon = ProductImageHelper.LoadImage(reference != null ? reference.Image : CoreBusObject.CatalogProduct.References.FirstOrDefault()?.Image);
		}
		private void UpdateConfiguration()
		{
			// List of ranges for this object
			var distinctRanges = new List<string>();
			var distinctDesigns = new List<string>();
			var distinctColors = new List<BomDeviceColorModel>();
			var distinctFinitions = new List<string>();

			// Selections are cleared first so that the range loop starts fresh; callers keep the
			// change handler detached while this runs.
			SelectedRange = null;
			SelectedDesign = null;
			SelectedColor = null;

			var foundDevice = string.Empty;
			var selectedReference = CoreBusObject.Reference;

			foreach (var range in CoreBusObject.CatalogProduct.References.GroupBy(r => r.Range, r => r))
			{
				distinctRanges.AddSorted(range.Key);

				if (foundDevice == string.Empty)
				{
					// Try to set the selected product's range as the selected range, if not selected first of list as selected one
					SelectedRange = selectedReference?.Range ?? distinctRanges.FirstOrDefault();
				}

				// Only the group matching the selected range fills designs, colours and finitions.
				if (range.Key == SelectedRange)
				{
					foreach (var design in range.GroupBy(r => r.Assortment, r => r))
					{
						distinctDesigns.AddSorted(design.Key);
					}

					// First requires the reference's assortment to be one of this range's designs;
					// without a reference, the first sorted design is used.
					SelectedDesign = selectedReference != null ? distinctDesigns.First(d => d == selectedReference.Assortment) : distinctDesigns.FirstOrDefault();

					// When the design is null or empty, every reference in the range counts.
					// Colours are grouped by localized name, and each group contributes its first
					// reference.
					foreach (var color in range.Where(c => !string.IsNullOrEmpty(SelectedDesign) ? c.Assortment == SelectedDesign : true).GroupBy(r => LocalizationManager.Color(r), r => r))
					{
						distinctColors.AddSorted(new BomDeviceColorModel(color.First()));
					}
					SelectedColor = selectedReference != null ? distinctColors.First(c => c.LocValue == LocalizationManager.Color(selectedReference)) : distinctColors.FirstOrDefault();

					if (SelectedColor != null)
					{
						foreach (var finition in range)
						{
							if (finition.Assortment != SelectedDesign || LocalizationManager.Color(finition) != SelectedColor.LocValue)
								continue;

							// A device without a reference takes the first reference that matches
							// the design and colour, and it is saved at once; later matches only
							// add finition ids.
							if (selectedReference == null)
							{
								selectedReference = finition;
								CoreBusObject.Reference = selectedReference;
								this.CoreBusObject.Save();
							}

							distinctFinitions.AddSorted(finition.Id);
						}
						SelectedFinition = selectedReference?.Id;
					}
				}
			}

			// The selections above are set before the lists below are published.
			UpdateIcon();

			RangesCollection = new ObservableCollection<string>(distinctRanges);
			DesignsCollection = new ObservableCollection<string>(distinctDesigns);
			ColorsCollection = new ObservableCollection<BomDeviceColorModel>(distinctColors);
			FinitionsCollection = new ObservableCollection<string>(distinctFinitions);
		}

		/// <summary>
		/// Colour keys are compared in English, so the locale is switched to en-US and restored in
		/// finally, even on the early returns. ContainsIgnoreCase lets a partial key count as a
		/// match.
		/// </summary>
		public void ApplyColor(BomDeviceColor color)
		{
			var colorKey = color.ToKey();
			var currentLocale = LocalizationManager.Locale.Current;
			LocalizationManager.Locale.Current = "en-US";

			try
			{
				if (SelectedColor?.Key != null && SelectedColor.Key.ContainsIgnoreCase(colorKey))
				{
					// Returning here leaves the reference and the lists unchanged.
					return;
				}

				// Groups are keyed by BomDeviceColorModel, which compares by Key only, so each
				// English colour within the current range and design forms one group.
				var grouping = CoreBusObject.CatalogProduct.References.Where(r => LocalizationManager.Color(r) != null)
					.Where(r => r.Range == SelectedRange && r.Assortment == SelectedDesign)
					.GroupBy(r => new BomDeviceColorModel(r), r => r);

				var available = grouping as IList<IGrouping<BomDeviceColorModel, ProductReference>> ?? grouping.ToList();

				if (!available.Any())
					return;

				var foundGrouping = available.FirstOrDefault(c => c.Key.Key.ContainsIgnoreCase(colorKey));

				// The first reference of the first group whose key contains colorKey becomes the
				// device reference.
				var newSelectedReference = foundGrouping?.ToList().First();

				if (newSelectedReference == null)
					return;
				
				CoreBusObject.Reference = newSelectedReference;
				this.CoreBusObject.Save();
			}
			finally
			{
				LocalizationManager.Locale.Current = currentLocale;
			}

			// With the handler detached, UpdateConfiguration's setters cannot run the cascade,
			// which could pick first entries and save over the reference just chosen.
			PropertyChanged -= OnPropertyChanged;

			UpdateConfiguration();

			PropertyChanged += OnPropertyChanged;
		}
	}
}
