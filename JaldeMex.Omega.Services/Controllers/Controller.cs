/*
 * Models one building controller in a project and keeps it in step with the device design.
 * Choosing a controller reference places or swaps the matching IP bus device and its image, and
 * the project-type constructor also adds a power supply. Every change to the controller or to its
 * date-time, Ethernet, Modbus and KNX settings goes through Configuration_PropertyChanged. For
 * tracked settings, that handler compares the new value with
 * ControllerManager.ConfiguredController and marks the device not configured on a difference, then
 * saves. ControllerManager stores the controller as a blob on the installation and restores it,
 * rebuilding the device link from the serialized Type. ControllerReference is a fixed set of
 * instances, each pairing a type, a display name and a catalog model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Media;
using IO.Swagger.Model;
using NLog;
using Newtonsoft.Json;
using JaldeMex.Omega.Common.Controls;
using JaldeMex.Omega.Common.Toolkit;
using JaldeMex.Omega.Services.AppSettings;
using JaldeMex.Omega.Services.Extension;
using JaldeMex.Omega.Services.ProjectManagement;
using JaldeMex.Omega.Services.Resources;
using Welsaria.Omega.Core.Design;
using Welsaria.Omega.Core.Library.Catalog;
using Welsaria.Omega.Core.Model;
using BusType = Welsaria.Omega.Core.Library.Products.BusType;

namespace JaldeMex.Omega.Services.Controllers
{
	public class Controller : NotifyPropertyChangedBase
	{
		private static readonly Logger logger = LogManager.GetCurrentClassLogger();
		
		private BusDevice welsariaDevice;
		private CatalogProduct controllerProduct;
		private string name;
		private ControllerReference type;
		private ImageSource image;
		private ObservableCollection<UserAccount> userAccounts;
		private string password;

		/// <summary>
		/// Catalog product id of the power supply that AddPowerSupply looks for; only a TP1 power
		/// supply entry in the DIN catalog with exactly this id matches.
		/// </summary>
		private const string controllerPowerSupplyProductId = "MTN693003";

		public ObservableCollection<UserAccount> UserAccounts
		{
			get { return userAccounts; }
			set
			{
				if (userAccounts != value)
				{
					userAccounts = value;
					OnPropertyChanged(nameof(UserAccounts));
				}
			}
		}
		
		/// <summary>
		/// Hooks every account currently in the collection so its edits are saved; call it after
		/// UserAccounts is assigned, since replacing the collection does not resubscribe, and it
		/// throws if the collection is null.
		/// </summary>
		public void UserAccountsSuscription()
		{
			foreach (var account in userAccounts)
			{
				account.PropertyChanged += item_PropertyChanged;
			}
		}

		/// <summary>
		/// Saves the whole controller after an account changes, but only while that account's
		/// Messages collection is empty, so an account with pending messages triggers no save.
		/// </summary>
		private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UserAccount ua = sender as UserAccount;
			if (ua == null)
				return;

			if (ua.Messages.Any())
				return;

			ControllerManager.Save(this);
		}

		public string Name
		{
			get { return name; }
			set
			{
				if (name != value)
				{
					name = value;
					OnPropertyChanged(nameof(Name));
				}
			}
		}

		public string Password
		{
			get { return password; }
			set
			{
				if (password != value)
				{
					password = value;
					OnPropertyChanged(nameof(Password));
				}
			}
		}

		/// <summary>
		/// Serialized counterpart of ControllerType; after loading, AddCoreController maps it back
		/// to a reference because ControllerType itself is not serialized.
		/// </summary>
		public EnumControllerType Type { get; set; }

		/// <summary>
		/// The setter compares references, which works because every ControllerReference is one of
		/// the shared static instances; assigning None stores it without touching Type or the
		/// device, while any other value updates Type and swaps the bus device through
		/// ChangeControllerType.
		/// </summary>
		[JsonIgnore]
		public ControllerReference ControllerType
		{
			get { return type; }
			set
			{
				if (type != value)
				{
					type = value;
					if (value != ControllerReference.None)
					{
						Type = value.ToEnum();
						ChangeControllerType();
					}
					OnPropertyChanged(nameof(ControllerType));
				}
			}
		}

		public DateTimeConfiguration DateTimeConfiguration { get; private set; }
		public EthernetConfiguration EthernetConfiguration { get; private set; }
		public ModbusConfiguration ModbusConfiguration { get; private set; }
		public KnxConfiguration KnxConfiguration { get; private set; }

		private DeviceConfigGeneral.LanguageEnum language = DeviceConfigGeneral.LanguageEnum.Empty;
		public DeviceConfigGeneral.LanguageEnum Language
		{
			get { return language; }
			set
			{
				if (language == value) return;
				language = value;
				OnPropertyChanged(nameof(Language));
			}
		}

		[JsonIgnore]
		public ImageSource Image
		{
			get { return image; }
			set
			{
				if (!Equals(image, value))
				{
					image = value;
					OnPropertyChanged(nameof(Image));
				}
			}
		}

		/// <summary>
		/// False while no bus device is linked, so a freshly deserialized controller counts as
		/// configured only after AddCoreController has attached its device.
		/// </summary>
		public bool IsConfigured => welsariaDevice != null && BusDeviceDesigner.IsConfigured(welsariaDevice);

		/// <summary>
		/// With the CH catalog the Fellerlynk reference replaces Homelynk; Spacelynk is offered in
		/// both cases, always second.
		/// </summary>
		public static IEnumerable<ControllerReference> GetAllTypes()
		{
			if (CountryCatalog.Instance.CatalogLocalization != CountryCode.CH)
			{
				return new List<ControllerReference>
				{ ControllerReference.Homelynk, ControllerReference.Spacelynk };
			}
			return new List<ControllerReference>
			{ ControllerReference.Fellerlynk, ControllerReference.Spacelynk };
		}

		public static IEnumerable<DeviceConfigGeneral.LanguageEnum> GetAllLanguages()
		{
			return Enum.GetValues(typeof(DeviceConfigGeneral.LanguageEnum)).Cast<DeviceConfigGeneral.LanguageEnum>();
		}

		/// <summary>
		/// Used by the JSON deserializer in Load; it creates and subscribes to the settings objects
		/// but, unlike the other constructor, adds no bus device or power supply.
		/// </summary>
		public Controller()
		{
			DateTimeConfiguration = new DateTimeConfiguration();
			EthernetConfiguration = new EthernetConfiguration();
			ModbusConfiguration = new ModbusConfiguration();
			KnxConfiguration = new KnxConfiguration();
			DateTimeConfiguration.PropertyChanged += Configuration_PropertyChanged;
			EthernetConfiguration.PropertyChanged += Configuration_PropertyChanged;
			ModbusConfiguration.PropertyChanged += Configuration_PropertyChanged;
			KnxConfiguration.PropertyChanged += Configuration_PropertyChanged;
			// Subscribing to its own event routes changes to the controller's own properties into
			// the same compare-and-save path as the settings objects.
			PropertyChanged += Configuration_PropertyChanged;
			this.Password = "admin";
		}

		/// <summary>
		/// InitializeDefaultControllerType runs first, while no device is linked and no handler is
		/// subscribed, so setting ControllerType there neither swaps a device nor saves;
		/// AddCoreController then places the device for the chosen Type.
		/// </summary>
		public Controller(ProjectTypeEnum projectType, Installation installation)
		{
			InitializeDefaultControllerType(projectType);
			DateTimeConfiguration = new DateTimeConfiguration();
			EthernetConfiguration = new EthernetConfiguration();
			ModbusConfiguration = new ModbusConfiguration();
			KnxConfiguration = new KnxConfiguration();
			DateTimeConfiguration.PropertyChanged += Configuration_PropertyChanged;
			EthernetConfiguration.PropertyChanged += Configuration_PropertyChanged;
			ModbusConfiguration.PropertyChanged += Configuration_PropertyChanged;
			KnxConfiguration.PropertyChanged += Configuration_PropertyChanged;
			PropertyChanged += Configuration_PropertyChanged;
			AddCoreController();
			AddPowerSupply(installation);
			this.Password = "admin";
		}

		/// <summary>
		/// If the product is missing from the DIN catalog the error is logged and shown and no
		/// power supply is added; otherwise the device goes into the installation's first building,
		/// and First throws if there is none.
		/// </summary>
		private void AddPowerSupply(Installation installation)
		{
			CatalogProduct powerSupplyProduct = CountryCatalog.Instance.CatalogDIN.FirstOrDefault(p =>
				p.BusType == BusType.TP1_POWER_SUPPLY && p.ProductId == controllerPowerSupplyProductId);
			if (powerSupplyProduct == null)
			{
				logger.Error($"Add controller power supply error : {controllerPowerSupplyProductId} not found in catalog.");
				ModalDialogWindow.ShowModalDialog(Application.Current.MainWindow,
					Resources_Controllers.txtErrorPowerSupply, true, Resources_Controllers.txtErrorTitle, DialogButtons.Ok,
					DialogIcon.Informational);
				return;
			}

			var building = installation.GetBuildings().First();
			DomainDesigner.CreateBusDevice(building, powerSupplyProduct, "controller power supply");
			DomainDesigner.ModifyDomain(building);
		}

		/// <summary>
		/// Every change is saved, Image included; the private OnPropertyChanged overload only
		/// decides whether the device must be marked not configured.
		/// </summary>
		private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			OnPropertyChanged(sender, e);
			ControllerManager.Save(this);
		}

		/// <summary>
		/// The CH catalog always gets Fellerlynk; elsewhere residential projects get Homelynk and
		/// all other project types get Spacelynk.
		/// </summary>
		private void InitializeDefaultControllerType(ProjectTypeEnum projectType)
		{
			if (CountryCatalog.Instance.CatalogLocalization == CountryCode.CH)
			{
				ControllerType = ControllerReference.Fellerlynk;
				return;
			}
			
			ControllerType = projectType == ProjectTypeEnum.Residential ? ControllerReference.Homelynk : ControllerReference.Spacelynk;
		}

		/// <summary>
		/// Maps Type to a reference and picks the first IP-bus catalog product whose model contains
		/// that reference's model string. When reached through ChangeControllerType the reference
		/// equals the one already held, so the setter does nothing and no recursion occurs. After
		/// Load the setter only stores the reference, because no device is linked yet. An unknown
		/// Type throws unless replaceControllerType is true, which falls back to Homelynk.
		/// </summary>
		public void AddCoreController(bool replaceControllerType = false)
		{
            var building = InstallationDesigner.GetInstallation().GetBuildings().First();

			switch (Type)
			{
				case EnumControllerType.Homelynk:
					ControllerType = ControllerReference.Homelynk;
					controllerProduct = LibraryManager.Catalog.FirstOrDefault(p => p.BusType == BusType.IP && p.Model.Contains(ControllerType.ToModel()));
					break;
				case EnumControllerType.Spacelynk:
					ControllerType = ControllerReference.Spacelynk;
					controllerProduct = LibraryManager.Catalog.FirstOrDefault(p => p.BusType == BusType.IP && p.Model.Contains(ControllerType.ToModel()));
					break;
				case EnumControllerType.Fellerlynk:
					ControllerType = ControllerReference.Fellerlynk;
					controllerProduct = LibraryManager.Catalog.FirstOrDefault(p => p.BusType == BusType.IP && p.Model.Contains(ControllerType.ToModel()));
					break;
				default:
					if (!replaceControllerType) { throw new ArgumentOutOfRangeException(); }
					ControllerType = ControllerReference.Homelynk;
					controllerProduct = LibraryManager.Catalog.FirstOrDefault(p => p.BusType == BusType.IP && p.Model.Contains(ControllerType.ToModel()));
					break;
			}

			// An existing IP device in the first building is reused even if its product differs
			// from the one just looked up; only the image follows controllerProduct. A new device
			// is named after Name, or empty when Name is null, and a missing catalog product
			// throws.
			var existingDevice = building?.GetBusDevices(BusType.IP).FirstOrDefault();
			if (existingDevice != null)
			{
				welsariaDevice = existingDevice;
				UpdateControllerImage();
			}
			else
			{
				if (controllerProduct != null)
				{
					string deviceName = name ?? string.Empty;
					welsariaDevice = DomainDesigner.CreateBusDevice(building, controllerProduct, deviceName);
					DomainDesigner.ModifyDomain(building);
					UpdateControllerImage();
				}
				else
				{
					throw new ArgumentNullException($"Controller of type {Type} not found in catalog.");
				}
			}
		}

		/// <summary>
		/// Deletes the linked device from the first building and clears the link, so IsConfigured
		/// stays false until a device is attached again.
		/// </summary>
		public void RemoveCoreController()
		{
			var building = InstallationDesigner.GetInstallation().GetBuildings().First();
			DomainDesigner.DeleteDevice(building, welsariaDevice, true);
			welsariaDevice = null;
		}

		/// <summary>
		/// Keeps the bus state across the swap: the old state is read, the device is replaced by
		/// one for the new Type, and the state is written onto the new device.
		/// </summary>
		private void ChangeControllerType()
		{
			if (welsariaDevice != null)
			{
				var state = welsariaDevice.BusState;
				RemoveCoreController();
				AddCoreController();
				BusDeviceDesigner.SetBusState(welsariaDevice, state, false);
				UpdateControllerImage();
			}
		}

		/// <summary>
		/// A null product passes null to LoadImage; a product with no template reference makes
		/// First throw.
		/// </summary>
		private void UpdateControllerImage()
		{
			var image = controllerProduct
				?.References.First(r => r.IsTemplate)
				.Image;

			Image = ProductImageHelper.LoadImage(image);
		}

		/// <summary>
		/// Matches on the property name alone, so a name such as Protocol matches whichever
		/// settings object raised it. A tracked value that differs from ConfiguredController marks
		/// the device NotConfigured and clears ConfiguredController. After that, comparisons yield
		/// false and leave the state alone, except that a Name change still copies the name onto
		/// the bus device and resets the state.
		/// </summary>
		private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var configuration = false;
			var controller = ControllerManager.ConfiguredController;
			switch (e.PropertyName)
			{
				case nameof(Name):
				{
					if (welsariaDevice != null && welsariaDevice.Name != name)
					{
						welsariaDevice.Name = name;
						BusDeviceDesigner.ModifyDevice(welsariaDevice);
						configuration = true;
					}
					break;
				}
				case nameof(Type):
					configuration = controller != null && controller.Type != Type;
					break;
				case nameof(DateTimeConfiguration.Zone):
					configuration = controller != null && controller.DateTimeConfiguration.Zone != DateTimeConfiguration.Zone;
					break;
				case nameof(Language):
					configuration = controller != null && controller.Language != Language;
					break;
				case nameof(EthernetConfiguration.Protocol):
					configuration = controller != null && controller.EthernetConfiguration.Protocol != EthernetConfiguration.Protocol;
					break;
				case nameof(EthernetConfiguration.IPAddress):
					configuration = controller != null && controller.EthernetConfiguration.IPAddress != EthernetConfiguration.IPAddress;
					break;
				case nameof(EthernetConfiguration.NetworkMask):
					configuration = controller != null && controller.EthernetConfiguration.NetworkMask != EthernetConfiguration.NetworkMask;
					break;
				case nameof(EthernetConfiguration.GatewayIP):
					configuration = controller != null && controller.EthernetConfiguration.GatewayIP != EthernetConfiguration.GatewayIP;
					break;
				case nameof(EthernetConfiguration.Dns1):
					configuration = controller != null && controller.EthernetConfiguration.Dns1 != EthernetConfiguration.Dns1;
					break;
				case nameof(EthernetConfiguration.Dns2):
					configuration = controller != null && controller.EthernetConfiguration.Dns2 != EthernetConfiguration.Dns2;
					break;
				case nameof(KnxConfiguration.KnxAddress):
					configuration = controller != null && controller.KnxConfiguration.KnxAddress != KnxConfiguration.KnxAddress;
					break;
				// Image updates come from UpdateControllerImage and never affect the configured
				// state.
				case nameof(Image):
					return;

                default:
                    break;
			}

			if (configuration)
			{
				BusDeviceDesigner.SetBusState(welsariaDevice, BusDeviceBusState.NotConfigured, false);
				ControllerManager.ConfiguredController = null;
			}
		}
	}

	/// <summary>
	/// ConfiguredController holds the controller last known to match the device; Load fills it when
	/// it is empty, and Controller clears it when a tracked setting diverges.
	/// </summary>
	public static class ControllerManager
	{
		private const string controllerBlobName = "controller-blob";

		public static Controller ConfiguredController;

		/// <summary>
		/// The controller is first turned into a JSON string, and that string is then written as a
		/// JSON string value, so the blob holds quoted, escaped JSON; Load reverses both steps. The
		/// writer is flushed before ToArray so every byte has reached the stream.
		/// </summary>
		public static void Save(Controller controller)
		{
			using (var stream = new MemoryStream())
			using (var writer = new JsonTextWriter(new StreamWriter(stream)))
			{
				serializer.Serialize(writer, JsonConvert.SerializeObject(controller));
				writer.Flush();
				var installation = InstallationDesigner.GetInstallation();
				installation.SaveBlob(controllerBlobName, stream.ToArray());
			}
		}

		/// <summary>
		/// Returns null when the installation or its blob is absent. After deserializing,
		/// AddCoreController relinks the bus device, and the result becomes ConfiguredController
		/// only if it is configured and none is set yet.
		/// </summary>
		public static Controller Load(Installation installation, bool replaceControllerType)
		{
			Controller controller = null;
			var data = installation?.GetBlob(controllerBlobName);
			if (data != null)
			{
				using (var reader = new JsonTextReader(new StreamReader(new MemoryStream(data))))
				{
					var json = serializer.Deserialize<string>(reader);
					controller = JsonConvert.DeserializeObject<Controller>(json);
					controller?.AddCoreController(replaceControllerType);
					if (controller != null && controller.IsConfigured && ConfiguredController == null)
					{
						ConfiguredController = controller;
					}
				}
			}
			return controller;
		}

		/// <summary>
		/// True when the installation has at least one RS485 bus device; a null installation gives
		/// false.
		/// </summary>
		public static bool AreModbusDevicesPresent(Installation installation)
		{
			return installation?.GetBusDevices(BusType.RS485).Any() == true;
		}

		/// <summary>
		/// True when the installation has at least one TP bus device; a null installation gives
		/// false.
		/// </summary>
		public static bool AreKnxDevicesPresent(Installation installation)
		{
			return installation?.GetBusDevices(BusType.TP).Any() == true;
		}

		private static readonly JsonSerializer serializer = new JsonSerializer();
	}

	/// <summary>
	/// The private constructor limits instances to the four static fields, so references can be
	/// compared with ==; ToString gives the display name.
	/// </summary>
	public sealed class ControllerReference
	{
		private readonly string name;
		private readonly EnumControllerType type;
		private readonly string model;

		private ControllerReference(EnumControllerType type, string name, string model)
		{
			this.type = type;
			this.name = name;
			this.model = model;
		}
		
		public override string ToString()
		{
			return name;
		}

		public EnumControllerType ToEnum()
		{
			return type;
		}

		public string ToModel()
		{
			return model;
		}
		
		/// <summary>
		/// Checks the name only against the reference that matches type; None and any other type
		/// give false.
		/// </summary>
		public static bool IsTypeMatchingName(EnumControllerType type, string name)
		{
			if (type == EnumControllerType.Homelynk && Homelynk.name.ContainsIgnoreCase(name))
			{
				return true;
			}
			if (type == EnumControllerType.Spacelynk && name == Spacelynk.name)
			{
				return true;
			}
			if (type == EnumControllerType.Fellerlynk && name == Fellerlynk.name)
			{
				return true;
			}
			return false;
		}
		
		public static readonly ControllerReference Homelynk = new ControllerReference(EnumControllerType.Homelynk, "Wiser for KNX / homeLYnk", "LSS100100");
		public static readonly ControllerReference Spacelynk = new ControllerReference(EnumControllerType.Spacelynk, "spaceLYnk", "LSS100200");
		public static readonly ControllerReference Fellerlynk = new ControllerReference(EnumControllerType.Fellerlynk, "fellerLYnk", "36170-00.REG");
		public static readonly ControllerReference None = new ControllerReference(EnumControllerType.None, "none", "");
	}
}
