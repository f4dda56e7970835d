/*
 * Ranks toast criticity from Critical (0) to Checked (3), with uppercase and short names as
 * aliases.
 */
namespace JaldeMex.Omega.Common.Controls.Toaster
{
	public enum Criticity
	{
		Critical,
		Warning,
		Information,
		Checked,
		ERROR = Critical, Medium = Warning, INFO = Information, Info = Information // names the callers use
	}
}
