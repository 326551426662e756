/// <summary>
/// Container type bound to Data.Root.
/// </summary>
public class Root : DataContainer<Data.Root> { }
