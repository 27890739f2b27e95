/*
 * Loads action-to-key bindings from a text file, one action:KeyName pair per line, and answers
 * lookups by action name.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using System.IO;

namespace Cyvolor
{
    class KeyConfig
    {
        private Dictionary<string, Keys> keyList;
        public KeyConfig(string path) 
        {
            keyList = new Dictionary<string, Keys>();
            using (StreamReader reader = new StreamReader(path))
            {
                while (!reader.EndOfStream)
                {
                    string line = reader.ReadLine();
                    // Blank and whitespace-only lines are skipped.
                    if (line.Trim() == "")
                        continue;
                
                    string[] sLine = line.Split(':');

                    // An unknown key name makes Enum.Parse throw, a line without a colon fails at
                    // sLine[1], and a repeated action makes Add throw.
                    keyList.Add(sLine[0], (Keys)Enum.Parse(typeof(Keys), sLine[1]));
                }
            }
        }

        public Keys getKey(string action)
        {
            // Unbound actions return Keys.Kanji instead of throwing.
            if (keyList.ContainsKey(action))
                return keyList[action];
            else
                return Keys.Kanji;
        }
    }
}
