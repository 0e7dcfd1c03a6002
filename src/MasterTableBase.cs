/*
 * Loads a CSV text asset from Resources into a list of T: the header line names the properties,
 * and each later line becomes one T via MasterBase.Load; each Load replaces the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MasterTableBase<T> where T : MasterBase, new()
{
    protected List<T> masters;
    public List<T> All { get { return masters; } }

    public void Load(string filePath) 
	{
		TextAsset t = (TextAsset)Resources.Load (filePath,typeof(TextAsset));
		string s = t.text;
        // Carriage returns are dropped so CRLF files split cleanly; the appended newline leaves a
        // final empty line that the blank check skips.
        s = s.Trim().Replace("\r", string.Empty) + "\n";
        var lines = s.Split(new string[] { "\n" }, StringSplitOptions.None).ToList();
		string[] headerElements = lines[0].Split(new string[] { "," }, StringSplitOptions.None);
        lines.RemoveAt(0);
        masters = new List<T>();

        foreach (var line in lines)
        {
            ParseLine(line, headerElements);
        }
    }

    private void ParseLine(string line, string[] headerElements)
    {
        var elements = line.Split(new string[] { "," }, StringSplitOptions.None);
		// Blank lines are skipped silently.
		if (line.Trim().Length == 0) return;
        // With header "id,name,rate", a row "1,foo" has 2 fields against 3 and is logged and
        // skipped; commas inside a value are not treated specially.
        if (elements.Length != headerElements.Length)
        {
            Debug.LogWarning(String.Format("can't load: {0}", line));
            return;
        }

        var param = new Dictionary<string, string>();
        for (int i = 0; i < elements.Length; i++) 
		{
            param.Add(headerElements[i], elements[i]);
        }

        T m = new T();
        m.Load(param);
        masters.Add(m);
    }
}
