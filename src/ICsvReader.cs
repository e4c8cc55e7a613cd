using System.Collections.Generic;

/// <summary>
/// Reads the columns of a csv text asset.
/// </summary>
public interface ICsvReader
{
    string Key { get; }
    string TextAssetName { get; set; }
    List<string> ReadColumn(string headerString);
}
