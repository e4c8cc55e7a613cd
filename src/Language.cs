/*
 * Loads one language from a CSV: the key column and the column named after the language. Both are
 * read by row, so KeyList[i] translates to ValueList[i].
 */
using System.Collections.Generic;

public class Language : ILanguage
{
    public Language(string name, ICsvReader csvReader)
    {
        Name = name;
        CsvReader = csvReader;
        KeyList = CsvReader.ReadColumn(CsvReader.Key);
        ValueList = CsvReader.ReadColumn(Name);
    }

    public string Name { get; private set; }
    public List<string> KeyList { get; private set; }
    public List<string> ValueList { get; private set; }
    public ICsvReader CsvReader { get; private set; }
}
