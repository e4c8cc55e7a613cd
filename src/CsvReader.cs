/*
 * Reads one column of a semicolon-separated text asset loaded from Resources, found by its header
 * text. It returns each row's value below the header, in file order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class CsvReader : ICsvReader
{
    public CsvReader(string textAssetName, string key)
    {
        TextAssetName = textAssetName;
        Key = key;
    }

    public string Key { get; private set; }
    public string TextAssetName { get; set; }
    public List<string> ReadColumn(string headerString)
    {
        var stringList = new List<string>();

        var textAsset = Resources.Load(TextAssetName) as TextAsset;

        if (textAsset == null)
        {
            throw new FileNotFoundException(string.Format("Text-Asset File (*.csv) {0} could not be loaded!",
                TextAssetName));
        }

        // Trailing line breaks are trimmed first so a final newline does not produce an empty last
        // row.
        var lines = textAsset.text.TrimEnd('\r', '\n').Split('\n');
        var header = lines[0].Split(';');

        //Get index from column in which the passed string is located.
        var index = Array.FindIndex(header, column => column.Contains(headerString));

        // The match uses Contains, so the first header cell containing the text wins. For header
        // Key;German;English, English gives index 2, and row hello;Hallo;Hello yields Hello.
        if (index == -1)
        {
            throw new ArgumentException(string.Format("The value {0} could not be found in the header of {1} TextAsset.", headerString, TextAssetName));
        }

        //Iterate through the lines and add the values to the string-list.
        for (var i = 1; i < lines.Count(); i++)
        {
            var values = lines[i].Split(';');

            // A row with too few cells aborts the whole read.
            if (values.Count() <= index)
            {
                throw new Exception("The format of the csv-File is not valid!");
            }

            stringList.Add(values[index]);
        }

        return stringList;
    }
}
