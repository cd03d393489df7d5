namespace Wizard
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using CodeStage.AntiCheat.ObscuredTypes;

    public class MasterAiDeckCrericStrong : AbstractMasterData
    {
        public const string TABLE_NAME = "ai_deck_creric_Strong";

        private MasterAiDatabase _db;
        private bool _loadFromMemory;

        public MasterAiDeckCrericStrong(MasterAiDatabase db)
            : base(db)
        {
            _dictionary = new Dictionary<int, AiDeckCrericStrong>();
            _db = db;
        }

        public MasterAiDeckCrericStrong(ArrayList list)
            : base(list)
        {
            _dictionary = new Dictionary<int, AiDeckCrericStrong>(list.Count);
            for(int i = 0, max = list.Count; i < max; i++)
            {
                AiDeckCrericStrong record = new AiDeckCrericStrong((string[])((ArrayList)list[i]).ToArray(typeof(string)));
                int obj = (int)record.card_id;
                _dictionary.Add(obj, record);
            }
            _loadFromMemory = true;
            _preloaded = true;
        }

        public class AiDeckCrericStrong
        {
            public AiDeckCrericStrong(string[] record)
            {
                this._card_id = (ObscuredInt)int.Parse(record[0]);
                this._card_name = (ObscuredString)record[1];
                this._card_num = (ObscuredInt)int.Parse(record[2]);
                this.battleBonusIsNull = string.Empty == record[3];
                this._battleBonus = (ObscuredString)record[3];
                this.playBonusIsNull = string.Empty == record[4];
                this._playBonus = (ObscuredString)record[4];
                this.priorityIsNull = string.Empty == record[5];
                this._priority = (ObscuredString)record[5];
                this.tag1_typeIsNull = string.Empty == record[6];
                this._tag1_type = (ObscuredString)record[6];
                this.tag1_argIsNull = string.Empty == record[7];
                this._tag1_arg = (ObscuredString)record[7];
                this.tag1_condIsNull = string.Empty == record[8];
                this._tag1_cond = (ObscuredString)record[8];
                this.tag2_typeIsNull = string.Empty == record[9];
                this._tag2_type = (ObscuredString)record[9];
                this.tag2_argIsNull = string.Empty == record[10];
                this._tag2_arg = (ObscuredString)record[10];
                this.tag2_condIsNull = string.Empty == record[11];
                this._tag2_cond = (ObscuredString)record[11];
                this.tag3_typeIsNull = string.Empty == record[12];
                this._tag3_type = (ObscuredString)record[12];
                this.tag3_argIsNull = string.Empty == record[13];
                this._tag3_arg = (ObscuredString)record[13];
                this.tag3_condIsNull = string.Empty == record[14];
                this._tag3_cond = (ObscuredString)record[14];
                this.noteIsNull = string.Empty == record[15];
                this._note = (ObscuredString)record[15];
            }

            public AiDeckCrericStrong(int card_id = 0, string card_name = "", int card_num = 0, bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = "")
            {
                this._card_id = (ObscuredInt)card_id;
                this._card_name = (ObscuredString)card_name;
                this._card_num = (ObscuredInt)card_num;
                this.battleBonusIsNull = battleBonusIsNull;
                this._battleBonus = (ObscuredString)battleBonus;
                this.playBonusIsNull = playBonusIsNull;
                this._playBonus = (ObscuredString)playBonus;
                this.priorityIsNull = priorityIsNull;
                this._priority = (ObscuredString)priority;
                this.tag1_typeIsNull = tag1_typeIsNull;
                this._tag1_type = (ObscuredString)tag1_type;
                this.tag1_argIsNull = tag1_argIsNull;
                this._tag1_arg = (ObscuredString)tag1_arg;
                this.tag1_condIsNull = tag1_condIsNull;
                this._tag1_cond = (ObscuredString)tag1_cond;
                this.tag2_typeIsNull = tag2_typeIsNull;
                this._tag2_type = (ObscuredString)tag2_type;
                this.tag2_argIsNull = tag2_argIsNull;
                this._tag2_arg = (ObscuredString)tag2_arg;
                this.tag2_condIsNull = tag2_condIsNull;
                this._tag2_cond = (ObscuredString)tag2_cond;
                this.tag3_typeIsNull = tag3_typeIsNull;
                this._tag3_type = (ObscuredString)tag3_type;
                this.tag3_argIsNull = tag3_argIsNull;
                this._tag3_arg = (ObscuredString)tag3_arg;
                this.tag3_condIsNull = tag3_condIsNull;
                this._tag3_cond = (ObscuredString)tag3_cond;
                this.noteIsNull = noteIsNull;
                this._note = (ObscuredString)note;
            }

            protected ObscuredInt _card_id;
            public ObscuredInt card_id
            {
                get
                {
                    return _card_id;
                }
            }

            protected ObscuredString _card_name;
            public ObscuredString card_name
            {
                get
                {
                    return _card_name;
                }
            }

            protected ObscuredInt _card_num;
            public ObscuredInt card_num
            {
                get
                {
                    return _card_num;
                }
            }

            protected ObscuredString _battleBonus;
            public ObscuredString battleBonus
            {
                get
                {
                    return _battleBonus;
                }
            }

            public bool battleBonusIsNull { get; private set; }
            protected ObscuredString _playBonus;
            public ObscuredString playBonus
            {
                get
                {
                    return _playBonus;
                }
            }

            public bool playBonusIsNull { get; private set; }
            protected ObscuredString _priority;
            public ObscuredString priority
            {
                get
                {
                    return _priority;
                }
            }

            public bool priorityIsNull { get; private set; }
            protected ObscuredString _tag1_type;
            public ObscuredString tag1_type
            {
                get
                {
                    return _tag1_type;
                }
            }

            public bool tag1_typeIsNull { get; private set; }
            protected ObscuredString _tag1_arg;
            public ObscuredString tag1_arg
            {
                get
                {
                    return _tag1_arg;
                }
            }

            public bool tag1_argIsNull { get; private set; }
            protected ObscuredString _tag1_cond;
            public ObscuredString tag1_cond
            {
                get
                {
                    return _tag1_cond;
                }
            }

            public bool tag1_condIsNull { get; private set; }
            protected ObscuredString _tag2_type;
            public ObscuredString tag2_type
            {
                get
                {
                    return _tag2_type;
                }
            }

            public bool tag2_typeIsNull { get; private set; }
            protected ObscuredString _tag2_arg;
            public ObscuredString tag2_arg
            {
                get
                {
                    return _tag2_arg;
                }
            }

            public bool tag2_argIsNull { get; private set; }
            protected ObscuredString _tag2_cond;
            public ObscuredString tag2_cond
            {
                get
                {
                    return _tag2_cond;
                }
            }

            public bool tag2_condIsNull { get; private set; }
            protected ObscuredString _tag3_type;
            public ObscuredString tag3_type
            {
                get
                {
                    return _tag3_type;
                }
            }

            public bool tag3_typeIsNull { get; private set; }
            protected ObscuredString _tag3_arg;
            public ObscuredString tag3_arg
            {
                get
                {
                    return _tag3_arg;
                }
            }

            public bool tag3_argIsNull { get; private set; }
            protected ObscuredString _tag3_cond;
            public ObscuredString tag3_cond
            {
                get
                {
                    return _tag3_cond;
                }
            }

            public bool tag3_condIsNull { get; private set; }
            protected ObscuredString _note;
            public ObscuredString note
            {
                get
                {
                    return _note;
                }
            }

            public bool noteIsNull { get; private set; }
        }

        private HashSet<int> _notFounds;
        private bool _preloaded;
        private Dictionary<int, AiDeckCrericStrong> _dictionary;
        public Dictionary<int, AiDeckCrericStrong> dictionary
        {
            get
            {
                if (!_preloaded)
                {
                    UnityEngine.Debug.Log("implicit preload with use of cache dictionary.");
                    _ForcePreloadAllEntries();
                }
                return _dictionary;
            }
        }

        public AiDeckCrericStrong Get(int card_id)
        {
            int key = card_id;
            AiDeckCrericStrong result;
            if (!_dictionary.TryGetValue(key, out result))
            {
                if (_db == null)
                {
                    result = null;
                    if (_loadFromMemory)
                    {
                        UnityEngine.Debug.Log(string.Format("key {0} not found in MasterAiDeckCrericStrong", key));
                    }
                    else
                    {
                        UnityEngine.Debug.LogError("database not initialized for MasterAiDeckCrericStrong");
                    }
                }
                else
                {
                    if (_notFounds != null && _notFounds.Contains(key))
                    {
                        return result;
                    }
                    result = _SelectOne(card_id);
                    if (result == null)
                    {
                        if (_notFounds == null)
                        {
                            _notFounds = new HashSet<int>();
                        }
                        _notFounds.Add(key);
                        UnityEngine.Debug.Log(string.Format("key {0} not found in MasterAiDeckCrericStrong", key));
                        return result;
                    }
                    _dictionary.Add(key, result);
                }
            }
            return result;
        }

        private AiDeckCrericStrong _SelectOne(int card_id)
        {
            Sqlite3Plugin.PreparedQuery preparedQuery = _db.GetSelectQuery_AiDeckCrericStrong();
            if (preparedQuery == null)
            {
                UnityEngine.Debug.LogError("Fatal: failed to allocate prepared query for AiDeckCrericStrong");
                return null;
            }
            if (!preparedQuery.BindInt(1, card_id))
            {
                return null;
            }
            AiDeckCrericStrong result = null;
            if (preparedQuery.Step())
            {
                string text = preparedQuery.GetText(0);
                int @int = preparedQuery.GetInt(1);
                bool flag = preparedQuery.IsNull(2);
                string text2 = preparedQuery.GetText(2);
                bool flag2 = preparedQuery.IsNull(3);
                string text3 = preparedQuery.GetText(3);
                bool flag3 = preparedQuery.IsNull(4);
                string text4 = preparedQuery.GetText(4);
                bool flag4 = preparedQuery.IsNull(5);
                string text5 = preparedQuery.GetText(5);
                bool flag5 = preparedQuery.IsNull(6);
                string text6 = preparedQuery.GetText(6);
                bool flag6 = preparedQuery.IsNull(7);
                string text7 = preparedQuery.GetText(7);
                bool flag7 = preparedQuery.IsNull(8);
                string text8 = preparedQuery.GetText(8);
                bool flag8 = preparedQuery.IsNull(9);
                string text9 = preparedQuery.GetText(9);
                bool flag9 = preparedQuery.IsNull(10);
                string text10 = preparedQuery.GetText(10);
                bool flag10 = preparedQuery.IsNull(11);
                string text11 = preparedQuery.GetText(11);
                bool flag11 = preparedQuery.IsNull(12);
                string text12 = preparedQuery.GetText(12);
                bool flag12 = preparedQuery.IsNull(13);
                string text13 = preparedQuery.GetText(13);
                bool flag13 = preparedQuery.IsNull(14);
                string text14 = preparedQuery.GetText(14);
                result = new AiDeckCrericStrong(card_id, text, @int, flag, text2, flag2, text3, flag3, text4, flag4, text5, flag5, text6, flag6, text7, flag7, text8, flag8, text9, flag9, text10, flag10, text11, flag11, text12, flag12, text13, flag13, text14);
            }
            else
            {
                UnityEngine.Debug.Log(string.Format("Item not found: {0}", card_id));
            }
            preparedQuery.Reset();
            return result;
        }

        public override void Unload()
        {
            if (!_loadFromMemory)
            {
                _dictionary.Clear();
                _preloaded = false;
                _notFounds = null;
            }
        }

        private void _ForcePreloadAllEntries()
        {
            using (Sqlite3Plugin.Query aiDeckCrericStrong = _db.GetSelectAllQuery_AiDeckCrericStrong())
            {
                while (aiDeckCrericStrong.Step())
                {
                    int @int = aiDeckCrericStrong.GetInt(0);
                    string text = aiDeckCrericStrong.GetText(1);
                    int int2 = aiDeckCrericStrong.GetInt(2);
                    bool isNull = aiDeckCrericStrong.IsNull(3);
                    string text2 = aiDeckCrericStrong.GetText(3);
                    bool isNull2 = aiDeckCrericStrong.IsNull(4);
                    string text3 = aiDeckCrericStrong.GetText(4);
                    bool isNull3 = aiDeckCrericStrong.IsNull(5);
                    string text4 = aiDeckCrericStrong.GetText(5);
                    bool isNull4 = aiDeckCrericStrong.IsNull(6);
                    string text5 = aiDeckCrericStrong.GetText(6);
                    bool isNull5 = aiDeckCrericStrong.IsNull(7);
                    string text6 = aiDeckCrericStrong.GetText(7);
                    bool isNull6 = aiDeckCrericStrong.IsNull(8);
                    string text7 = aiDeckCrericStrong.GetText(8);
                    bool isNull7 = aiDeckCrericStrong.IsNull(9);
                    string text8 = aiDeckCrericStrong.GetText(9);
                    bool isNull8 = aiDeckCrericStrong.IsNull(10);
                    string text9 = aiDeckCrericStrong.GetText(10);
                    bool isNull9 = aiDeckCrericStrong.IsNull(11);
                    string text10 = aiDeckCrericStrong.GetText(11);
                    bool isNull10 = aiDeckCrericStrong.IsNull(12);
                    string text11 = aiDeckCrericStrong.GetText(12);
                    bool isNull11 = aiDeckCrericStrong.IsNull(13);
                    string text12 = aiDeckCrericStrong.GetText(13);
                    bool isNull12 = aiDeckCrericStrong.IsNull(14);
                    string text13 = aiDeckCrericStrong.GetText(14);
                    bool isNull13 = aiDeckCrericStrong.IsNull(15);
                    string text14 = aiDeckCrericStrong.GetText(15);
                    int num = @int;
                    AiDeckCrericStrong value = new AiDeckCrericStrong(@int, text, int2, isNull, text2, isNull2, text3, isNull3, text4, isNull4, text5, isNull5, text6, isNull6, text7, isNull7, text8, isNull8, text9, isNull9, text10, isNull10, text11, isNull11, text12, isNull12, text13, isNull13, text14);
                    if (!_dictionary.ContainsKey(num))
                    {
                        _dictionary.Add(num, value);
                    }
                }
            }
            _preloaded = true;
        }

    }
}
