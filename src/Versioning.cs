/*
 * Keeps a static table of Picture records keyed and sorted by mid, and persists it as XML in
 * versions.xml under the temporary cache path. AddPicture stamps and stores records. Save
 * serializes the table into the shared StringBuilder and writes it to disk, Load replaces the
 * table with the file's contents, and Flush deletes both. Dates are written with DateTime.ToString
 * and read back with DateTime.TryParse, both in the current culture.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;

class Versioning 
{
	public class Picture
	{
		public string revision;
		public string filename;
		public string mid;
		public DateTime date;
		
		public override bool Equals(object o)
		{
			if(o is Picture)
			{
				Picture rhs = o as Picture;
				// Dates compare by their string form, so a record read back from the file equals
				// the saved one even though ToString drops the milliseconds.
				return ( mid == rhs.mid
				        && revision == rhs.revision
				        && filename == rhs.filename
				        && date.ToString() == rhs.date.ToString());
			}
			// Anything that is not a Picture falls back to reference equality.
			return base.Equals(o);
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		public static bool operator ==(Picture lhs, Picture rhs)
		{
			return lhs.Equals(rhs);
		}
		
		public static bool operator !=(Picture lhs, Picture rhs)
		{
			return !lhs.Equals(rhs);
		}
	}
	
	private static string _path = Application.temporaryCachePath + "/versions.xml";
	private static StringBuilder _contents = new StringBuilder();
	private static SortedList<string, Picture> _dictionary = new SortedList<string, Picture>();

	public static void Save()
	{
		try 
        {
			WriteXml();
			
        	using (StreamWriter writer = File.CreateText(_path))
        	{
           		writer.Write(_contents.ToString());
           		writer.Close();
       		}
		}
		catch (Exception e)
		{
			Logger.LogWarning(e.Message);
			Logger.LogError(e.StackTrace);
		}
		// The shared buffer is emptied whether or not the write succeeded, so the next Save starts
		// from an empty buffer.
		_contents.Remove(0,_contents.Length);
	}
	
	public static void Flush()
	{
		try
		{
			// File.Delete does not throw when the file is absent, so Flush also works before any
			// Save.
			File.Delete(_path);
			dictionary.Clear();
		}
        catch (Exception e)
        {
            Logger.LogWarning(e.StackTrace);
            Logger.LogError(e.Message);
        }
	}
	
	public static bool Load()
	{
        try
        {
            // With no file, the current table is kept and Load returns true; an empty file returns
            // false and also keeps the table.
            if (File.Exists(_path))
            {
                SortedList<string, Picture> loaded = ReadXml(_path);
                if (loaded == null)
                {
                    return false;
                }
                _dictionary = loaded;
            }
        }
		catch (Exception e)
		{
			// A parse failure, including a repeated mid, deletes the file so the next Load starts
			// without it.
			Logger.LogWarning(e.Message);
			Logger.LogError(e.StackTrace);
			
			//삭제.
			File.Delete(_path);
		}
		
		// Only the empty-file case above returns false, since the table is never set to null here.
		return _dictionary != null;
	}
	
	public static void AddPicture(Picture pic)
	{
		pic.date = System.DateTime.Now;

		// Assigning by key replaces any earlier record with the same mid.
		_dictionary[pic.mid] = pic;
    }
	
	public void Test()
	{
		// Round-trip check: five records with mid "0" to "4" are saved, read back and compared by
		// count and with the == operator.
		for(int i = 0; i < 5; ++i)
		{
			AddPicture( new Picture {
				revision 		= i.ToString(),
				filename 		= i + ".png",
				mid 			= i.ToString()
			});
		}
		Save ();
		
		// file IO 까지 "와이어딩" 테스트. 
		
		SortedList<string, Picture> test = ReadXml(_path);
		if(test.Count != _dictionary.Count)
		{
			Console.WriteLine ("error!");
		}
		
		foreach(KeyValuePair<string, Picture> item in test)
		{
			Picture pic = _dictionary[item.Key];
			if(pic != item.Value)
			{
				Console.WriteLine("error!");
			}
		}
	}
	
	public static SortedList<string, Picture> dictionary
	{
		get
		{
			return _dictionary;
		}
	}

	
	private static void WriteXml()
	{	
		var settings = new XmlWriterSettings();
		settings.IndentChars = "\t";
		settings.Indent = true;
		settings.NewLineChars = "\n";
		settings.Encoding = Encoding.UTF8;

		using(XmlWriter writer = XmlWriter.Create(_contents, settings))
		{
			writer.WriteStartDocument();
			
			// The root element is in a prefixed namespace, while picture elements are written
			// without one.
			writer.WriteStartElement("pf","root","http://ns");
			
			foreach(KeyValuePair<string, Picture> item in _dictionary)
			{
				writer.WriteStartElement("picture");
				writer.WriteAttributeString(null,"mid",null, item.Key.ToString());
				writer.WriteAttributeString(null,"filename",null, item.Value.filename);
				writer.WriteAttributeString(null,"revision",null, item.Value.revision);
				writer.WriteAttributeString(null,"date",null, item.Value.date.ToString());
				writer.WriteEndElement();
			}
			
			writer.WriteEndElement();
			writer.WriteEndDocument();
			
			writer.Flush();
		}
	}

	private static SortedList<string, Picture> ReadXml(string path)
	{
		SortedList<string, Picture> meta = null;
        using (StreamReader sr = File.OpenText(path))
        {
            string content = sr.ReadToEnd();
            if (content == null || content.Length == 0)
            {
                return null;
            }

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ProhibitDtd = false; //true 가 기본값. 기본값이면 <!DOCTYPE/> 에 접근못함.
            // With no resolver, external resources referenced by the document are not fetched.
            settings.XmlResolver = null;
            settings.IgnoreWhitespace = true; // 공백 무시.
            settings.IgnoreComments = true; // 코멘트 무시.

            using (XmlReader reader = XmlReader.Create(new StringReader(content), settings))
            {
                // Empties the buffer that Save uses.
                _contents.Remove(0, _contents.Length);
                meta = Parse(reader);
            }

            sr.Close();
        }

		return meta;
	}

	private static SortedList<string, Picture> Parse(XmlReader reader)
	{
		SortedList<string, Picture> meta = new SortedList<string, Picture>();
		
		string nodeName = string.Empty;
		
		while(reader.Read())
		{
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    nodeName = reader.Name;

                    // Matched by element name only; the attributes are read in ParseAttributes.
                    if (nodeName == "picture")
                    {
                        // <picture mid="1" filename="picture1.png" revision="1"/>   	
                        Picture pic = ParseAttributes(reader);
                        // Add throws on a repeated mid, which aborts the whole read.
                        meta.Add(pic.mid, pic);
                    }
                    break;

                case XmlNodeType.ProcessingInstruction:
                case XmlNodeType.XmlDeclaration:
                    break;

                case XmlNodeType.Whitespace:
                    break;
            }
		}
		
		return meta;
	}
	
	private static Picture ParseAttributes(XmlReader reader)
	{
		if(reader.HasAttributes == false)
			return null;
		
		Picture pic = new Picture();
		while(reader.MoveToNextAttribute())
		{
			switch(reader.Name)
			{
			case "mid": 		pic.mid = reader.Value; break;
			case "filename": 	pic.filename = reader.Value; break;
			case "revision": 	pic.revision = reader.Value; break;
			// A date that fails to parse leaves DateTime.MinValue.
			case "date":		System.DateTime.TryParse(reader.Value, out pic.date); break;
			}
		}
		
		return pic;
	}
}
