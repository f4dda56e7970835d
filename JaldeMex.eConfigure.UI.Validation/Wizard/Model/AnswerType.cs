namespace JaldeMex.Omega.UI.Validation.Wizard.Model
{
    /// <summary>
    /// Defines client answer types. 
    /// </summary>
    public enum  AnswerType
    {
        /// <summary>
        /// Next is 0 and the default; inserting members renumbers later ones.
        /// </summary>
        Next,
        YesNo,
        Ok,
        Yes,
        No,
        Cancel,
        ProgBusTools,
        ProgTool,
        BusTool,
        Triggered
    }
}
