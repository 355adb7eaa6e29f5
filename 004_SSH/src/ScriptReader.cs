/*
 * Reads a comma-separated script into memory and walks it line by line. Either Load overload trims
 * each line, drops blank ones and those starting with # or //, and puts the cursor on the first
 * kept line. Callers then read the verb and fields of the current line and step forward with
 * MoveNext.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace SSH
{
    public class ScriptReader
    {
        private LinkedList<string> myData;
        private LinkedListNode<string> currentNode;

        private string currentVal
        {
            get { return currentNode.Value; }
        }

        public int ItemCount { get { return myData.Count(); } }
        /// <summary>
        /// True on the last line, not past it, so a loop that handles the current line before
        /// calling MoveNext still processes the last line. With no lines, both nodes are null, so
        /// it is also true.
        /// </summary>
        public bool IsAtEnd
        {
            get
            {
                if (currentNode == myData.Last) return true;
                else return false;
            }
        }
        public string CurrentLine { get { return currentNode.Value; } }

        public ScriptReader()
        {
            myData = new LinkedList<string>();
            currentNode = null;
        }

        public void Load(string fileName)
        {
            myData.Clear();
            StreamReader myReader = new StreamReader(fileName);
            //Remove blank lines and comments.
            string currLine = null;
            while (!myReader.EndOfStream)
            {
                currLine = myReader.ReadLine();
                currLine = currLine.Trim();
                if (!currLine.StartsWith("#") && !currLine.StartsWith("//") && currLine.Length > 0)
                {
                    myData.AddLast(currLine);
                }
            }

            myReader.Close();

            MoveFirst();
        }

        public void Load(LinkedList<string> scriptLines)
        {
            myData.Clear();
            //Remove blank lines and comments.
            string currLine = null;
            foreach (string line in scriptLines)
            {
                currLine = line;
                currLine = currLine.Trim();
                if (!currLine.StartsWith("#") && !currLine.StartsWith("//") && currLine.Length > 0)
                {
                    myData.AddLast(currLine);
                }
            }

            MoveFirst();
        }

        public void MoveFirst()
        {
            currentNode = myData.First;
        }

        /// <summary>
        /// At the last line the cursor stays where it is and false is returned.
        /// </summary>
        public bool MoveNext()
        {
            if (!IsAtEnd)
            {
                currentNode = currentNode.Next;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The verb is field 0 of the line, so for ROW,2,5 it is ROW. With no current line, an
        /// empty string is returned.
        /// </summary>
        public string GetVerb()
        {
            if (currentNode != null)
            {
                string s = currentNode.Value;
                return (s.Split(",".ToCharArray())[0].Trim());
            }
            else return "";
        }

        /// <summary>
        /// Splits on every comma with no quoting, so a field cannot contain a comma, and an index
        /// past the last field throws.
        /// </summary>
        public string GetString(int index)
        {
            string s = currentNode.Value;
            return (s.Split(",".ToCharArray())[index].Trim());
        }

        /// <summary>
        /// Convert.ToSingle parses with the current culture's number format.
        /// </summary>
        public float GetFloat(int index)
        {
            string s = GetString(index);
            return Convert.ToSingle(s);
        }

        /// <summary>
        /// Convert.ToInt32 rejects a decimal value such as 3.5 with a FormatException.
        /// </summary>
        public int GetInt(int index)
        {
            string s = GetString(index);
            return Convert.ToInt32(s);
        }

    }

}
