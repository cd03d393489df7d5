/*
 * Builds one emote set per character class from a row of string columns. For each of eight emotes
 * it reads a name, a text id and a voice id. The name and text id are translated through
 * Data.Master.EmoteWordDic, and the voice id is kept exactly as read.
 */
namespace Wizard
{
    public class Emote
    {
        public int class_chara_id;
        public string emote_name_greet;
        public string text_id_greet;
        public string vo_id_greet;
        public string emote_name_thank;
        public string text_id_thank;
        public string vo_id_thank;
        public string emote_name_apology;
        public string text_id_apology;
        public string vo_id_apology;
        public string emote_name_praise;
        public string text_id_praise;
        public string vo_id_praise;
        public string emote_name_surprise;
        public string text_id_surprise;
        public string vo_id_surprise;
        public string emote_name_confuse;
        public string text_id_confuse;
        public string vo_id_confuse;
        public string emote_name_worry;
        public string text_id_worry;
        public string vo_id_worry;
        public string emote_name_provocation;
        public string text_id_provocation;
        public string vo_id_provocation;

        /// <summary>
        /// Read cursor that starts at 0 and advances once per assignment. Reordering the
        /// constructor's lines therefore changes which column lands in which field.
        /// </summary>
        private int index;

        /// <summary>
        /// Expects at least 25 columns: the class id at 0, then name, text and voice triples in the
        /// order greet, thank, apology, praise, surprise, confuse, worry, provocation. For example,
        /// the thank triple is columns 4 to 6. A shorter array throws IndexOutOfRangeException.
        /// </summary>
        public Emote(string[] columns)
        {
            class_chara_id = int.Parse(columns[index++]);
            emote_name_greet = ConvEmoteMasterText(columns[index++]);
            text_id_greet = ConvEmoteMasterText(columns[index++]);
            vo_id_greet = columns[index++];
            emote_name_thank = ConvEmoteMasterText(columns[index++]);
            text_id_thank = ConvEmoteMasterText(columns[index++]);
            vo_id_thank = columns[index++];
            emote_name_apology = ConvEmoteMasterText(columns[index++]);
            text_id_apology = ConvEmoteMasterText(columns[index++]);
            vo_id_apology = columns[index++];
            emote_name_praise = ConvEmoteMasterText(columns[index++]);
            text_id_praise = ConvEmoteMasterText(columns[index++]);
            vo_id_praise = columns[index++];
            emote_name_surprise = ConvEmoteMasterText(columns[index++]);
            text_id_surprise = ConvEmoteMasterText(columns[index++]);
            vo_id_surprise = columns[index++];
            emote_name_confuse = ConvEmoteMasterText(columns[index++]);
            text_id_confuse = ConvEmoteMasterText(columns[index++]);
            vo_id_confuse = columns[index++];
            emote_name_worry = ConvEmoteMasterText(columns[index++]);
            text_id_worry = ConvEmoteMasterText(columns[index++]);
            vo_id_worry = columns[index++];
            emote_name_provocation = ConvEmoteMasterText(columns[index++]);
            text_id_provocation = ConvEmoteMasterText(columns[index++]);
            vo_id_provocation = columns[index++];
        }

        /// <summary>
        /// Uses the column value as a key into Data.Master.EmoteWordDic, so that table has to be
        /// available whenever an Emote is constructed.
        /// </summary>
        private string ConvEmoteMasterText(string id)
        {
            var word_dic = Data.Master.EmoteWordDic;
            return word_dic[id];
        }


    }
}
