/*
 * Lists the seven languages a mock window can pick a culture from.
 */
namespace JaldeMex.SoftwareUpdate
{
    public enum MockupLanguage
    {
        English,
        French,
        German,
        Italian,
        Spanish,
        Portuguese,
        Chinese
    }
}
