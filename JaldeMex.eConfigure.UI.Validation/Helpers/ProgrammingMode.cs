/*
 * Three-state result of the device programming-mode check; Unknown signals missing data.
 */
namespace JaldeMex.Omega.UI.Validation.Helpers
{
    public enum ProgrammingMode
    {
        Off = 0,
        On = 1,
        /// <summary>
        /// Implicitly 2, one past On.
        /// </summary>
        Unknown
    }
}
