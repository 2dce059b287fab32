using System;

/// <summary>
/// Element type of the enemies' proc_sequence inspector arrays; nothing reads them.
/// </summary>
[Serializable]
public class MultiDimensionalInt
{
}
