namespace JaldeMex.Omega.Services.Controllers
{
	/// <summary>
	/// Type of the IP controller (006 names them HomeLynk, SmartLinx, FieldLynk)
	/// </summary>
	public enum EnumControllerType
	{
		None,
		Homelynk,
		Spacelynk,
		Fellerlynk,
		HomeLynk = Homelynk,
		SmartLinx = Spacelynk,
		FieldLynk = Fellerlynk
	}

	/// <summary>
	/// Addressing of the controller on the Ethernet network
	/// </summary>
	public enum EthernetProtocol
	{
		Static,
		DynamicDhcp,
		All
	}

	/// <summary>
	/// Parity of the Modbus RS485 line (in the order the controller numbers them)
	/// </summary>
	public enum ModbusParity
	{
		Auto,
		Even,
		Odd,
		None
	}

	/// <summary>
	/// Duplex mode of the Modbus RS485 line (in the order of the controller's DuplexEnum)
	/// </summary>
	public enum ModbusDuplex
	{
		Half,
		Full
	}
}
