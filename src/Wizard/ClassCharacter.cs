/*
 * Turns one row of string columns into a class character record, reading the columns strictly in
 * order through a running index. Column 0 becomes the id and column 6 the char type, and columns 7
 * to 9 must hold integer text.
 */
using System;

namespace Wizard
{
    public class ClassCharacter
    {
        public string class_chara_id; // வகுப்பு ஐடி
        public string class_chara_name; // வகுப்பு பெயர்
        public string description; // விளக்கம்
        public string path;
        public string clan;
        public string clan_name;
        public string char_type;
        public bool is_usable = false;
        public int name_texture;
        public int skin_id;

        private int index = 0;
        public ClassCharacter(string[] columns)
        {
            class_chara_id = columns[index++];
            class_chara_name = columns[index++];
            description = columns[index++];
            path = columns[index++];
            clan = columns[index++];
            clan_name = columns[index++];
            char_type = columns[index++];
            // The column must be integer text. "0" gives false and any other integer, such as "1",
            // gives true; non-numeric text makes int.Parse throw.
            is_usable = Convert.ToBoolean(int.Parse(columns[index++]));
            name_texture = int.Parse(columns[index++]);
            skin_id = int.Parse(columns[index++]);
        }
    }
}
