/*
 * Keeps named string variables, each with a value and an optional comment, in one dictionary that
 * all methods share. Load parses records of the form name[=]value[//]comment, separated by "[n]"
 * plus a newline, into that dictionary, and Save writes the same format back. Replace expands
 * [#name#] references inside stored values, and ReplaceFile expands them across a whole text file
 * and writes the result to a second file. Load and ReplaceFile report read failures by returning
 * false and setting LastError.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace LibVars
{
  [Serializable]
  //Структура для описания переменной
  public struct SVar
  {
    public string Value;
    public string Comment;
  }

  [Serializable]
  public class LibVars
  {
    /// <summary>
    /// Set by Load and ReplaceFile on failure and never cleared, so it can hold a message from an
    /// earlier call.
    /// </summary>
    public string LastError;
    public Dictionary<string, SVar> Vars = new Dictionary<string, SVar>();



    //Функция возвращающая значение переменной name
    public string Get(string name, string i = "value")
    {
      string result = null;

      // Any i other than "comment" selects Value, and an unknown name returns null.
      if (i == "comment")
      {
        if (Vars.ContainsKey(name)) result = Vars[name].Comment;
      }
      else
      {
        if (Vars.ContainsKey(name)) result = Vars[name].Value;
      }

      return result;
    }

    //Процедура назначения значения value переменной name,
    //если i = comment, назначается комментарий
    public void Set(string name, string value, string i = "value")
    {
      SVar V = new SVar();

      if (i == "comment")
      {
        if (Vars.ContainsKey(name))
        {
          // SVar is a struct, so the edited copy must be stored back into the dictionary. A new
          // name gets only one field set, and the other stays null.
          V = Vars[name];
          V.Comment = value;
          Vars[name] = V;
        }
        else
        {
          V.Comment = value;
          Vars.Add(name, V);
        }
      }
      else
      {
        if (Vars.ContainsKey(name))
        {
          V = Vars[name];
          V.Value = value;
          Vars[name] = V;
        }
        else
        {
          V.Value = value;
          Vars.Add(name, V);
        }
      }
    }

    public bool Load(string filename)
    {
      bool result = true;
      string[] AryResult, AryStr;
      string s = "";

      // A missing file leaves result true and s empty, so Load returns true without touching Vars.
      if (File.Exists(filename))
      {
        try
        {
          FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
          s = new StreamReader(fs).ReadToEnd();
          fs.Close();
          s = s.Replace("\r", "");
        }
        catch (Exception e)
        {
          result = false;
          LastError = e.Message;
        }
      }

      if (result)
      {
        SVar V = new SVar();

        foreach (string str in s.Split(new string[] { "[n]\n" }, StringSplitOptions.RemoveEmptyEntries))
        {
          V.Value = null;
          V.Comment = null;

          if (str == "")
          {
            continue;
          }

          // A record without "[=]" gives one element and is stored under that name with null value
          // and comment.
          AryStr = str.Split(new string[] { "[=]" }, StringSplitOptions.RemoveEmptyEntries);

          if (AryStr.Length > 1)
          {
            // Text of three characters or fewer cannot contain "[//]", so it is taken whole as the
            // value.
            if (AryStr[1].Length > 3)
            {
              //определить, участвует ли в переменной комментарий;
              if (AryStr[1].Substring(0, 4) == "[//]")
              {
                // A leading "[//]" means no value. For example, "x[=][//]note" gives Value null
                // and Comment "note".
                if (AryStr[1].Length > 4) V.Comment = AryStr[1].Substring(4, AryStr[1].Length - 4);
              }
              else
              {
                // For example, "x[=]5[//]five" gives Value "5" and Comment "five". With a second
                // "[//]" the split has three parts, so the comment stays null.
                AryResult = AryStr[1].Split(new string[] { "[//]" }, StringSplitOptions.RemoveEmptyEntries);

                V.Value = AryResult[0];

                if (AryResult.Length == 2)
                {
                  V.Comment = AryResult[1];
                }
              }
            }
            else
            {
              V.Value = AryStr[1];
            }
          }

          // Loaded names overwrite existing entries, and other entries in Vars are kept.
          if (Vars.ContainsKey(AryStr[0]))
            Vars[AryStr[0]] = V;
          else
            Vars.Add(AryStr[0], V);
        }
      }

      return result;
    }

    public void Save(string filename)
    {
      List<string> ListString = new List<string>();
      string s = "";

      foreach (KeyValuePair<string, SVar> pair in Vars)
      {
        s = pair.Key + "[=]" + pair.Value.Value;
        if (pair.Value.Comment != null) s = s + "[//]" + pair.Value.Comment;
        ListString.Add(s);
      }

      // The separator matches the one Load splits on. A null Value is written as empty, which Load
      // reads back as null.
      s = String.Join("[n]\n", ListString);
      using (StreamWriter sw = new StreamWriter(filename, false))
      {
        sw.Write(s);
      }
    }

    public void Replace()
    {
      SVar V = new SVar();
      Dictionary<string, string> Replacement = new Dictionary<string, string>();

      // Values are read as they stood before this call, so a reference to a variable that itself
      // holds references needs another call to resolve fully.
      foreach (KeyValuePair<string, SVar> pair in Vars)
      {
        //Пройтись по всем значениям и найти типа [#_SomeName#]
        if (pair.Value.Value != null)
        {
          Regex re = new Regex(@"\[#.+?#\]");
          MatchCollection match = re.Matches(pair.Value.Value);

          if (match.Count > 0)
          {
            foreach (Match m in match)
            {
              // Strips the two-character "[#" and "#]" markers, e.g. "[#a#]" becomes "a".
              string name = m.Value.Remove(0, 2);
              name = name.Remove(name.Length - 2);

              if (!Vars.ContainsKey(name)) continue;

              // Results are collected in Replacement, so several references in one value build on
              // each other and Vars is not modified while it is being enumerated.
              if (Replacement.ContainsKey(pair.Key))
                Replacement[pair.Key] = Replacement[pair.Key].Replace(m.Value, Vars[name].Value);
              else
                Replacement.Add(pair.Key, pair.Value.Value.Replace(m.Value, Vars[name].Value));
            }
          }
        }
      }

      //Заменить значения
      foreach (KeyValuePair<string, string> pair in Replacement)
      {
        V = Vars[pair.Key]; V.Value = pair.Value; Vars[pair.Key] = V;
      }
    }

    public bool ReplaceFile(string FileName, string FileNameResult)
    {
      bool result = true;
      string s = "";

      if (File.Exists(FileName))
      {
        try
        {
          FileStream fs = new FileStream(FileName, FileMode.Open);
          s = new StreamReader(fs).ReadToEnd();
          fs.Close();
        }
        catch (Exception e)
        {
          result = false;
          LastError = e.Message;
        }

        if (result)
        {
          Regex re = new Regex(@"\[#.+?#\]");
          MatchCollection match = re.Matches(s);

          if (match.Count > 0)
          {
            foreach (Match m in match)
            {
              string name = m.Value.Remove(0, 2);
              name = name.Remove(name.Length - 2);

              // Names not in Vars are left in the text as written.
              if (Vars.ContainsKey(name)) s = s.Replace(m.Value, Vars[name].Value);
            }
          }

          using (StreamWriter sw = new StreamWriter(FileNameResult, false))
          {
            sw.Write(s);
          }
        }
      }
      else
      {
        // A missing file yields false with a not-found message.
        result = false;
        LastError = String.Format("Файл {0} не найден.", FileName);
      }

      return result;
    }
  }
}
