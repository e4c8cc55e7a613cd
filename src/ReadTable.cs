using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ReadTable
{

    public ReadTable(string textAssetName)
    {
        TextAssetName = textAssetName;
    }

    public string TextAssetName { get; set; }

    /// <summary>
    /// Returns every row whose trimmed first column equals key, in file order. Throws if the asset is
    /// missing or if no row matches, so callers never get an empty list.
    /// </summary>
    public List<ConversationTable> ReadConversation(string key)
    {
        List<ConversationTable> data = new List<ConversationTable>();

        // Loaded from a Resources folder on every call. The name is given without the .csv
        // extension.
        TextAsset textAsset = Resources.Load(TextAssetName) as TextAsset;
        if(textAsset == null)
        {
            throw new FileNotFoundException("Text-Asset File (*.csv) " + TextAssetName + " could not be loaded!");
        }
            // Trailing line breaks are cut first, so the last data row is read with or without one.
            var lines = textAsset.text.TrimEnd('\r', '\n').Split('\n');

        //Skip header
        for (int i = 1; i < lines.Count(); i++)
        {
            var columns = lines[i].Split(';');

            // One row with fewer than four columns aborts the whole read, even if that row belongs
            // to another key.
            if (columns.Length < 4)
            {
                throw new Exception("The conversation tables row count is invalid!");
            }

            // Whole-key match on the trimmed key, so key "A1" does not select rows keyed "A10".
            if (columns[0].Trim() != key)
            {
                continue;
            }

            // Only the key is trimmed. Orientation is Right when the fourth column contains
            // "right" in any case, and Left for anything else, including an empty column.
            ConversationTable convTable = new ConversationTable()
                {
                    Key = columns[0].Trim(),
                    ActorName = columns[1],
                    MessageCode = columns[2],
                    ImageOrientation = columns[3].ToLower().Contains("right") ? ImageOrientationEnum.Right : ImageOrientationEnum.Left
                };


            data.Add(convTable);

        }

        if(data.Count < 1)
        {
            throw new Exception("The key " + key +" has not been found in the conversation table " + TextAssetName + "!");
        }


        return data;
    }



}
