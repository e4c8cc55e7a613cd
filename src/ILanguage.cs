using System.Collections.Generic;

/// <summary>
/// A language: its name and the keys and values of its column.
/// </summary>
public interface ILanguage
{
    string Name { get; }
    List<string> KeyList { get; }
    List<string> ValueList { get; }
    ICsvReader CsvReader { get; }
}
