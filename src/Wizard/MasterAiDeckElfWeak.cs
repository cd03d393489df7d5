using UnityEngine;
namespace Wizard
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public class MasterAiDeckElfWeak : AbstractMasterData
    {
        public class AiDeckElfWeak
        {
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_id;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _card_name;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredInt _card_num;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _battleBonus;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _playBonus;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _priority;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag1_type;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag1_arg;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag1_cond;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag2_type;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag2_arg;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag2_cond;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag3_type;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag3_arg;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _tag3_cond;
            protected CodeStage.AntiCheat.ObscuredTypes.ObscuredString _note;
            
            public AiDeckElfWeak(string[] record)
            {
                this._card_id = int.Parse(record[0]);
                this._card_name = record[1];
                this._card_num = int.Parse(record[2]);

                this.battleBonusIsNull = record[3] == string.Empty;
                this._battleBonus =  record[3];

                this.playBonusIsNull = record[4] == string.Empty;
                this._playBonus =  record[4];

                this.priorityIsNull = record[5] == string.Empty;
                this._priority =  record[5];

                this.tag1_typeIsNull = record[6] == string.Empty;
                this._tag1_type =  record[6];

                this.tag1_argIsNull = record[7] == string.Empty;
                this._tag1_arg =  record[7];

                this.tag1_condIsNull = record[8] == string.Empty;
                this._tag1_cond =  record[8];

                this.tag2_typeIsNull = record[9] == string.Empty;
                this._tag2_type =  record[9];

                this.tag2_argIsNull = record[10] == string.Empty;
                this._tag2_arg =  record[10];

                this.tag2_condIsNull = record[11] == string.Empty;
                this._tag2_cond =  record[11];

                this.tag3_typeIsNull = record[12] == string.Empty;
                this._tag3_type =  record[12];

                this.tag3_argIsNull = record[13] == string.Empty;
                this._tag3_arg =  record[13];

                this.tag3_condIsNull = record[14] == string.Empty;
                this._tag3_cond =  record[14];

                this.noteIsNull = record[15] == string.Empty;
                this._note =  record[15];
            }
            
            public AiDeckElfWeak(int card_id = 0, string card_name = "", int card_num = 0, bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = "")
            {
                this._card_id = card_id;
                this._card_name = card_name;
                this._card_num = card_num;
                
                this.battleBonusIsNull = battleBonusIsNull;
                this._battleBonus = battleBonus;
                
                this.playBonusIsNull = playBonusIsNull;
                this._playBonus = playBonus;
                
                this.priorityIsNull = priorityIsNull;
                this._priority = priority;
                
                this.tag1_typeIsNull = tag1_typeIsNull;
                this._tag1_type = tag1_type;
                
                this.tag1_argIsNull = tag1_argIsNull;
                this._tag1_arg = tag1_arg;
                
                this.tag1_condIsNull = tag1_condIsNull;
                this._tag1_cond = tag1_cond;
                
                this.tag2_typeIsNull = tag2_typeIsNull;
                this._tag2_type = tag2_type;
                
                this.tag2_argIsNull = tag2_argIsNull;
                this._tag2_arg = tag2_arg;
                
                this.tag2_condIsNull = tag2_condIsNull;
                this._tag2_cond = tag2_cond;
                
                this.tag3_typeIsNull = tag3_typeIsNull;
                this._tag3_type = tag3_type;
                
                this.tag3_argIsNull = tag3_argIsNull;
                this._tag3_arg = tag3_arg;
                
                this.tag3_condIsNull = tag3_condIsNull;
                this._tag3_cond = tag3_cond;
                
                this.noteIsNull = noteIsNull;
                this._note = note;
            }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_id {
                get { return this._card_id; }
            }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString card_name {
                get { return this._card_name; }
            }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt card_num {
                get { return this._card_num; }
            }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString battleBonus {
                get { return this._battleBonus; }
            }
            public bool battleBonusIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString playBonus {
                get { return this._playBonus; }
            }
            public bool playBonusIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString priority {
                get { return this._priority; }
            }
            public bool priorityIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_type {
                get { return this._tag1_type; }
            }
            public bool tag1_typeIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_arg {
                get { return this._tag1_arg; }
            }
            public bool tag1_argIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag1_cond {
                get { return this._tag1_cond; }
            }
            public bool tag1_condIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_type {
                get { return this._tag2_type; }
            }
            public bool tag2_typeIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_arg {
                get { return this._tag2_arg; }
            }
            public bool tag2_argIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag2_cond {
                get { return this._tag2_cond; }
            }
            public bool tag2_condIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_type {
                get { return this._tag3_type; }
            }
            public bool tag3_typeIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_arg {
                get { return this._tag3_arg; }
            }
            public bool tag3_argIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString tag3_cond {
                get { return this._tag3_cond; }
            }
            public bool tag3_condIsNull { get; private set; }
            
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredString note {
                get { return this._note; }
            }
            public bool noteIsNull { get; private set; }
        }
        
        public const string TABLE_NAME = "ai_deck_elf_Weak";

        private MasterAiDatabase _db;
        private bool _loadFromMemory;

        private bool _preloaded;
        private HashSet<int> _notFounds;
        private Dictionary<int, AiDeckElfWeak> _dictionary;
        
        public MasterAiDeckElfWeak(MasterAiDatabase db) : base(db)
        {
            this._dictionary = new Dictionary<int, AiDeckElfWeak>();

            this._db = db;
        }

        public MasterAiDeckElfWeak(ArrayList list) : base(list)
        {
            this._dictionary = new Dictionary<int, AiDeckElfWeak>(list.Count);

            for (int i = 0, max = list.Count; i < max; ++i )
            {
                var p = new AiDeckElfWeak(((ArrayList)list[i]).ToArray(typeof(string)) as string[]);

                var key = (int)p.card_id;
                this._dictionary.Add(key, p);
            }

            this._loadFromMemory = true;
            this._preloaded = true;
        }

        public Dictionary<int, AiDeckElfWeak> dictionary 
        { 
            get 
            { 
                if(this._preloaded == false)
                {
                    Debug.Log("implicit preload with use of cache dictionary.");

                    this._ForcePreloadAllEntries();
                }

                return this._dictionary; 
            } 
        }

        public AiDeckElfWeak Get(int card_id)
        {
            AiDeckElfWeak value;
            int key = card_id;
            
            if (this._dictionary.TryGetValue(key, out value) == false)
            {
                if(this._db == null)
                {
                    value = null;

                    if(this._loadFromMemory)
                    {
                        Debug.Log(string.Format("key {0} not found in {1}", key, "MasterAiDeckElfWeak"));
                    }
                    else
                    {
                        Debug.LogError(string.Format("database not initialized for {0}", "MasterAiDeckElfWeak"));
                    }
                }
                else
                {
                    if (this._notFounds == null || this._notFounds.Contains(key) == false)
                    {
                        value = this._SelectOne(card_id);
                    
                        if (value == null) 
                        {
                            if (this._notFounds == null) 
                            {
                                this._notFounds = new HashSet<int> ();
                            }
                            
                            this._notFounds.Add (key);
                            Debug.Log(string.Format("key {0} not found in {1}", key, "MasterAiDeckElfWeak"));
                        }
                        else
                        {
                            this._dictionary.Add (key, value);
                        }
                    }
                    else
                    {
                        value = null;
                    }
                }
            }
            
            return value;
        }

        private AiDeckElfWeak _SelectOne(int card_id)
        {
            var query = this._db.GetSelectQuery_AiDeckElfWeak();
            if(query == null)
            {
                Debug.LogError("Fatal: failed to allocate prepared query for AiDeckElfWeak");
                
                return null;
            }
            
            if(query.BindInt(1, card_id) == false)
            {
                return null;
            }
            
            AiDeckElfWeak value = null;
            if(query.Step())
            {
                var x0 = query.GetText(0);
var y0 = query.GetInt(1);
var y1 = query.IsNull(2); var x2 = query.GetText(2);
var y2 = query.IsNull(3); var x3 = query.GetText(3);
var y3 = query.IsNull(4); var x4 = query.GetText(4);
var y4 = query.IsNull(5); var x5 = query.GetText(5);
var y5 = query.IsNull(6); var x6 = query.GetText(6);
var y6 = query.IsNull(7); var x7 = query.GetText(7);
var y7 = query.IsNull(8); var x8 = query.GetText(8);
var y8 = query.IsNull(9); var x9 = query.GetText(9);
var y9 = query.IsNull(10); var x10 = query.GetText(10);
var y10 = query.IsNull(11); var x11 = query.GetText(11);
var y11 = query.IsNull(12); var x12 = query.GetText(12);
var y12 = query.IsNull(13); var x13 = query.GetText(13);
var y13 = query.IsNull(14); var x14 = query.GetText(14);
				
                value = new AiDeckElfWeak(card_id, x0, y0, y1, x2, y2, x3, y3, x4, y4, x5, y5, x6, y6, x7, y7, x8, y8, x9, y9, x10, y10, x11, y11, x12, y12, x13, y13, x14);
            }
            else
            {
                Debug.Log(string.Format("Item not found: {0}", card_id));
            }
            
            query.Reset();
            
            return value;
        }

        public override void Unload()
        {
            if (this._loadFromMemory == false)
            {
                this._dictionary.Clear();
                this._preloaded = false;
                this._notFounds = null;
            }
        }

        private void _ForcePreloadAllEntries()
        {
            using (var query = this._db.GetSelectAllQuery_AiDeckElfWeak())
            {
                while (query.Step())
                {
                    var y0 = query.GetInt(0);
var x1 = query.GetText(1); 
var y1 = query.GetInt(2);
var y2 = query.IsNull(3); var x3 = query.GetText(3);
var y3 = query.IsNull(4); var x4 = query.GetText(4);
var y4 = query.IsNull(5); var x5 = query.GetText(5);
var y5 = query.IsNull(6); var x6 = query.GetText(6);
var y6 = query.IsNull(7); var x7 = query.GetText(7);
var y7 = query.IsNull(8); var x8 = query.GetText(8);
var y8 = query.IsNull(9); var x9 = query.GetText(9);
var y9 = query.IsNull(10); var x10 = query.GetText(10);
var y10 = query.IsNull(11); var x11 = query.GetText(11);
var y11 = query.IsNull(12); var x12 = query.GetText(12);
var y12 = query.IsNull(13); var x13 = query.GetText(13);
var y13 = query.IsNull(14); var x14 = query.GetText(14);
var y14 = query.IsNull(15); var x15 = query.GetText(15);
					
                    var key = y0;
                    
                    var value = new AiDeckElfWeak(y0, x1, y1, y2, x3, y3, x4, y4, x5, y5, x6, y6, x7, y7, x8, y8, x9, y9, x10, y10, x11, y11, x12, y12, x13, y13, x14, y14, x15);
                    
                    if (this._dictionary.ContainsKey(key) == false)
                    {
                        this._dictionary.Add(key, value);
                    }
                }
            }
            this._preloaded = true;
        }
    }
}
