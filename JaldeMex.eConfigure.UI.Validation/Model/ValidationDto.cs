namespace JaldeMex.Omega.UI.Validation.Model
{
    /// <summary>
    /// What the validation tab saves in the project: the tool last selected.
    /// </summary>
    public class ValidationDto
    {
        public string ProjectName { get; set; }
        public DiagnosticToolType Tool { get; set; }
    }
}
