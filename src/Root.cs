/// <summary>
/// Container type bound to Data.Root.
/// </summary>
namespace DataBinding { public class Root : DataContainer<Data.Root> { } }
