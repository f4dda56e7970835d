namespace JaldeMex.Omega.Common.Controls.Toaster
{
	public enum Criticity
	{
		Critical,
		Warning,
		Information,
		Checked,
	}
}
