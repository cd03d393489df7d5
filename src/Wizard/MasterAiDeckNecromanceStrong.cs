/*
 * Holds rows of the AI deck table keyed by card id. Rows come either from an in-memory list of
 * string rows, or lazily from the AI database one key at a time. Get checks the dictionary first
 * and then runs a single-row query. Ids that the query did not find are kept in a set, so each one
 * is queried at most once until Unload. Reading the dictionary property before a preload reads the
 * whole table. Unload drops database-backed caches but keeps memory-loaded data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace Wizard
{
  public class MasterAiDeckNecromanceStrong : AbstractMasterData
  {
    /// <summary>
    /// Database-backed mode starts with an empty cache and _loadFromMemory false. Entries then
    /// arrive through Get or a full preload, and Unload is allowed to clear them.
    /// </summary>
    public MasterAiDeckNecromanceStrong(MasterAiDatabase db) : base(db)
    {
      _dictionary = new Dictionary<int, AiDeckNecromanceStrong>();
      _db = db;
    }

    /// <summary>
    /// Each element of list must be an ArrayList of strings in table column order, because
    /// ToArray(typeof(string)) is cast to string[]. Dictionary.Add throws if two rows share a
    /// card_id. _db stays null, so Get never queries a database in this mode.
    /// </summary>
    public MasterAiDeckNecromanceStrong(ArrayList list) : base(list)
    {
      _dictionary = new Dictionary<int, AiDeckNecromanceStrong>(list.Count);
      for (int i = 0, iend = list.Count; i < iend; ++i)
      {
        var row = new AiDeckNecromanceStrong((string[])((ArrayList)list[i]).ToArray(typeof(string)));
        var key = row.card_id;
        _dictionary.Add(key, row);
      }

      // Both flags are needed. _preloaded stops the dictionary property from running the
      // full-table query with a null _db. _loadFromMemory makes Unload keep these rows, since they
      // cannot be reloaded.
      _loadFromMemory = true;
      _preloaded = true;
    }

    public const string TABLE_NAME = "ai_deck_necromance_Strong";

    private MasterAiDatabase _db;

    private bool _loadFromMemory = false;

    private bool _preloaded = false;

    /// <summary>
    /// Ids the single-row query returned nothing for, so Get can skip repeat queries. It is created
    /// on the first miss, and null simply means no misses are recorded yet.
    /// </summary>
    private HashSet<int> _notFounds;

    private Dictionary<int, AiDeckNecromanceStrong> _dictionary;
    /// <summary>
    /// On the first read in database mode this loads every row. Entries already fetched by Get are
    /// kept, and _preloaded then stays true until Unload.
    /// </summary>
    public Dictionary<int, AiDeckNecromanceStrong> dictionary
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

    /// <summary>
    /// Returns null for any id that cannot be resolved. A miss is logged, and a result found in the
    /// database is cached for later calls.
    /// </summary>
    public AiDeckNecromanceStrong Get(int card_id)
    {
      var key = card_id;
      AiDeckNecromanceStrong ret;
      if (!_dictionary.TryGetValue(key, out ret))
      {
        // No database means memory mode, so a miss is an ordinary absent key. Without
        // _loadFromMemory set, the object was built with a null database, and that is logged as an
        // error.
        if (_db == null)
        {
          ret = null;

          if (_loadFromMemory)
          {
            UnityEngine.Debug.Log(string.Format("key {0} not found in MasterAiDeckNecromanceStrong", key));
          }
          else
          {
            UnityEngine.Debug.LogError("database not initialized for MasterAiDeckNecromanceStrong");
          }
        }
        else
        {
          // A key that missed before is answered with null without running the query again.
          if (_notFounds != null && _notFounds.Contains(key))
          {
            ret = null;
          }
          else
          {
            // A null result here also covers a failed parameter bind or a missing prepared query,
            // so those ids are recorded in _notFounds too.
            ret = _SelectOne(card_id);
            if (ret == null)
            {
              if (_notFounds == null)
              {
                _notFounds = new HashSet<int>();
              }
              _notFounds.Add(key);
              UnityEngine.Debug.Log(string.Format("key {0} not found in MasterAiDeckNecromanceStrong", key));
            }
            else
            {
              // This cannot collide with an existing key, because TryGetValue has just reported
              // the key absent.
              _dictionary.Add(key, ret);
            }
          }
        }
      }

      return ret;
    }
    
    /// <summary>
    /// Binds card_id to parameter 1 of the prepared single-row query and reads at most one result
    /// row. The result columns start at card_name, so every index here is one less than the same
    /// column in _ForcePreloadAllEntries, where card_id is column 0. For example, note is column 14
    /// here and 15 there. card_id itself comes from the argument.
    /// </summary>
    private AiDeckNecromanceStrong _SelectOne(int card_id)
    {
      var query = _db.GetSelectQuery_AiDeckNecromanceStrong();
      if (query == null)
      {
        UnityEngine.Debug.LogError("Fatal: failed to allocate prepared query for AiDeckNecromanceStrong");
        return null;
      }

      if (!query.BindInt(1, card_id))
      {
        return null;
      }

      AiDeckNecromanceStrong _ret = null;
      if (query.Step())
      {
        var _card_name = query.GetText(0);
        var _card_num = query.GetInt(1);
        // For each nullable column the null flag is read next to the text. This lets a row record
        // a database NULL separately from its text value.
        var _battleBonusIsNull = query.IsNull(2);
        var _battleBonus = query.GetText(2);
        var _playBonusIsNull = query.IsNull(3);
        var _playBonus = query.GetText(3);
        var _priorityIsNull = query.IsNull(4);
        var _priority = query.GetText(4);
        var _tag1_typeIsNull = query.IsNull(5);
        var _tag1_type = query.GetText(5);
        var _tag1_argIsNull = query.IsNull(6);
        var _tag1_arg = query.GetText(6);
        var _tag1_condIsNull = query.IsNull(7);
        var _tag1_cond = query.GetText(7);
        var _tag2_typeIsNull = query.IsNull(8);
        var _tag2_type = query.GetText(8);
        var _tag2_argIsNull = query.IsNull(9);
        var _tag2_arg = query.GetText(9);
        var _tag2_condIsNull = query.IsNull(10);
        var _tag2_cond = query.GetText(10);
        var _tag3_typeIsNull = query.IsNull(11);
        var _tag3_type = query.GetText(11);
        var _tag3_argIsNull = query.IsNull(12);
        var _tag3_arg = query.GetText(12);
        var _tag3_condIsNull = query.IsNull(13);
        var _tag3_cond = query.GetText(13);
        var _noteIsNull = query.IsNull(14);
        var _note = query.GetText(14);

        _ret = new AiDeckNecromanceStrong(card_id, _card_name, _card_num, _battleBonusIsNull, _battleBonus, _playBonusIsNull, _playBonus, _priorityIsNull, _priority, _tag1_typeIsNull, _tag1_type, _tag1_argIsNull, _tag1_arg, _tag1_condIsNull, _tag1_cond, _tag2_typeIsNull, _tag2_type, _tag2_argIsNull, _tag2_arg, _tag2_condIsNull, _tag2_cond, _tag3_typeIsNull, _tag3_type, _tag3_argIsNull, _tag3_arg, _tag3_condIsNull, _tag3_cond, _noteIsNull, _note);
      }
      else
      {
        UnityEngine.Debug.Log(string.Format("Item not found: {0}", card_id));
      }
      // Runs after every successful bind, whether or not a row came back. It returns the prepared
      // statement to its start for the next Get. The query object is not disposed here.
      query.Reset();

      return _ret;
    }

    /// <summary>
    /// Memory-loaded data is left alone. In database mode, clearing _preloaded makes the next
    /// dictionary access reload the whole table. Dropping _notFounds lets previously missing ids be
    /// queried again.
    /// </summary>
    public override void Unload()
    {
      if (!_loadFromMemory)
      {
        _dictionary.Clear();
        _preloaded = false;
        _notFounds = null;
      }
    }

    /// <summary>
    /// Walks every row of the select-all query. The query is disposed by the using block even if
    /// reading throws partway through.
    /// </summary>
    private void _ForcePreloadAllEntries()
    {
      using (var query = _db.GetSelectAllQuery_AiDeckNecromanceStrong())
      {
        while (query.Step())
        {
          var card_id = query.GetInt(0);
          var card_name = query.GetText(1);
          var card_num = query.GetInt(2);
          var _battleBonusIsNull = query.IsNull(3);
          var battleBonus = query.GetText(3);
          var _playBonusIsNull = query.IsNull(4);
          var playBonus = query.GetText(4);
          var _priorityIsNull = query.IsNull(5);
          var priority = query.GetText(5);
          var _tag1_typeIsNull = query.IsNull(6);
          var tag1_type = query.GetText(6);
          var _tag1_argIsNull = query.IsNull(7);
          var tag1_arg = query.GetText(7);
          var _tag1_condIsNull = query.IsNull(8);
          var tag1_cond = query.GetText(8);
          var _tag2_typeIsNull = query.IsNull(9);
          var tag2_type = query.GetText(9);
          var _tag2_argIsNull = query.IsNull(10);
          var tag2_arg = query.GetText(10);
          var _tag2_condIsNull = query.IsNull(11);
          var tag2_cond = query.GetText(11);
          var _tag3_typeIsNull = query.IsNull(12);
          var tag3_type = query.GetText(12);
          var _tag3_argIsNull = query.IsNull(13);
          var tag3_arg = query.GetText(13);
          var _tag3_condIsNull = query.IsNull(14);
          var tag3_cond = query.GetText(14);
          var _noteIsNull = query.IsNull(15);
          var note = query.GetText(15);

          var _key = card_id;
          var _value = new AiDeckNecromanceStrong(card_id, card_name, card_num, _battleBonusIsNull, battleBonus, _playBonusIsNull, playBonus, _priorityIsNull, priority, _tag1_typeIsNull, tag1_type, _tag1_argIsNull, tag1_arg, _tag1_condIsNull, tag1_cond, _tag2_typeIsNull, tag2_type, _tag2_argIsNull, tag2_arg, _tag2_condIsNull, tag2_cond, _tag3_typeIsNull, tag3_type, _tag3_argIsNull, tag3_arg, _tag3_condIsNull, tag3_cond, _noteIsNull, note);

          // Rows already cached by Get are not replaced. If the result holds a card_id twice, the
          // first row wins instead of Add throwing.
          if (!_dictionary.ContainsKey(_key))
          {
            _dictionary.Add(_key, _value);
          }
        }
      }

      // This is set only after the loop finishes, so a throw during reading leaves the cache
      // marked as not preloaded.
      _preloaded = true;
    }

    /// <summary>
    /// One row of the table. Values are stored in ObscuredInt and ObscuredString from the CodeStage
    /// anti-cheat library. Each text column except card_name has a matching IsNull flag.
    /// </summary>
    public class AiDeckNecromanceStrong
    {
      /// <summary>
      /// Plain int and string values are assigned to these through the obscured types' implicit
      /// conversions in both constructors.
      /// </summary>
      protected ObscuredInt _card_id;
      protected ObscuredString _card_name;
      protected ObscuredInt _card_num;
      protected ObscuredString _battleBonus;
      protected ObscuredString _playBonus;
      protected ObscuredString _priority;
      protected ObscuredString _tag1_type;
      protected ObscuredString _tag1_arg;
      protected ObscuredString _tag1_cond;
      protected ObscuredString _tag2_type;
      protected ObscuredString _tag2_arg;
      protected ObscuredString _tag2_cond;
      protected ObscuredString _tag3_type;
      protected ObscuredString _tag3_arg;
      protected ObscuredString _tag3_cond;
      protected ObscuredString _note;
      
      /// <summary>
      /// Expects at least 16 strings in column order. int.Parse throws on a non-numeric card_id or
      /// card_num. An empty string sets the IsNull flag and is still stored as the value. For
      /// example, record[3] == "" gives battleBonusIsNull true and battleBonus "".
      /// </summary>
      public AiDeckNecromanceStrong(string[] record)
      {
        _card_id = int.Parse(record[0]);
        _card_name = record[1];
        _card_num = int.Parse(record[2]);
        battleBonusIsNull = (record[3] == string.Empty);
        _battleBonus = record[3];
        playBonusIsNull = (record[4] == string.Empty);
        _playBonus = record[4];
        priorityIsNull = (record[5] == string.Empty);
        _priority = record[5];
        tag1_typeIsNull = (record[6] == string.Empty);
        _tag1_type = record[6];
        tag1_argIsNull = (record[7] == string.Empty);
        _tag1_arg = record[7];
        tag1_condIsNull = (record[8] == string.Empty);
        _tag1_cond = record[8];
        tag2_typeIsNull = (record[9] == string.Empty);
        _tag2_type = record[9];
        tag2_argIsNull = (record[10] == string.Empty);
        _tag2_arg = record[10];
        tag2_condIsNull = (record[11] == string.Empty);
        _tag2_cond = record[11];
        tag3_typeIsNull = (record[12] == string.Empty);
        _tag3_type = record[12];
        tag3_argIsNull = (record[13] == string.Empty);
        _tag3_arg = record[13];
        tag3_condIsNull = (record[14] == string.Empty);
        _tag3_cond = record[14];
        noteIsNull = (record[15] == string.Empty);
        _note = record[15];
      }

      /// <summary>
      /// With no arguments this builds an empty row: id 0, count 0, every text empty and every
      /// IsNull flag true. The database paths pass the IsNull results they read in instead.
      /// </summary>
      public AiDeckNecromanceStrong(int card_id = 0, string card_name = "", int card_num = 0, bool battleBonusIsNull = true, string battleBonus = "", bool playBonusIsNull = true, string playBonus = "", bool priorityIsNull = true, string priority = "", bool tag1_typeIsNull = true, string tag1_type = "", bool tag1_argIsNull = true, string tag1_arg = "", bool tag1_condIsNull = true, string tag1_cond = "", bool tag2_typeIsNull = true, string tag2_type = "", bool tag2_argIsNull = true, string tag2_arg = "", bool tag2_condIsNull = true, string tag2_cond = "", bool tag3_typeIsNull = true, string tag3_type = "", bool tag3_argIsNull = true, string tag3_arg = "", bool tag3_condIsNull = true, string tag3_cond = "", bool noteIsNull = true, string note = "")
      {
        _card_id = card_id;
        _card_name = card_name;
        _card_num = card_num;
        this.battleBonusIsNull = battleBonusIsNull;
        _battleBonus = battleBonus;
        this.playBonusIsNull = playBonusIsNull;
        _playBonus = playBonus;
        this.priorityIsNull = priorityIsNull;
        _priority = priority;
        this.tag1_typeIsNull = tag1_typeIsNull;
        _tag1_type = tag1_type;
        this.tag1_argIsNull = tag1_argIsNull;
        _tag1_arg = tag1_arg;
        this.tag1_condIsNull = tag1_condIsNull;
        _tag1_cond = tag1_cond;
        this.tag2_typeIsNull = tag2_typeIsNull;
        _tag2_type = tag2_type;
        this.tag2_argIsNull = tag2_argIsNull;
        _tag2_arg = tag2_arg;
        this.tag2_condIsNull = tag2_condIsNull;
        _tag2_cond = tag2_cond;
        this.tag3_typeIsNull = tag3_typeIsNull;
        _tag3_type = tag3_type;
        this.tag3_argIsNull = tag3_argIsNull;
        _tag3_arg = tag3_arg;
        this.tag3_condIsNull = tag3_condIsNull;
        _tag3_cond = tag3_cond;
        this.noteIsNull = noteIsNull;
        _note = note;
      }

      /// <summary>
      /// Returned as ObscuredInt. Callers needing an int rely on its implicit conversion.
      /// </summary>
      public ObscuredInt card_id
      {
        get
        {
          return _card_id;
        }
      }

      public ObscuredString card_name
      {
        get
        {
          return _card_name;
        }
      }

      public ObscuredInt card_num
      {
        get
        {
          return _card_num;
        }
      }

      public ObscuredString battleBonus
      {
        get
        {
          return _battleBonus;
        }
      }

      /// <summary>
      /// The IsNull flags are set only by the constructors. A value string may be empty while its
      /// flag is false, when the database held an empty but non-null value.
      /// </summary>
      public bool battleBonusIsNull { get; private set; }

      public ObscuredString playBonus
      {
        get
        {
          return _playBonus;
        }
      }

      public bool playBonusIsNull { get; private set; }

      public ObscuredString priority
      {
        get
        {
          return _priority;
        }
      }

      public bool priorityIsNull { get; private set; }

      public ObscuredString tag1_type
      {
        get
        {
          return _tag1_type;
        }
      }

      public bool tag1_typeIsNull { get; private set; }

      public ObscuredString tag1_arg
      {
        get
        {
          return _tag1_arg;
        }
      }

      public bool tag1_argIsNull { get; private set; }

      public ObscuredString tag1_cond
      {
        get
        {
          return _tag1_cond;
        }
      }

      public bool tag1_condIsNull { get; private set; }

      public ObscuredString tag2_type
      {
        get
        {
          return _tag2_type;
        }
      }

      public bool tag2_typeIsNull { get; private set; }

      public ObscuredString tag2_arg
      {
        get
        {
          return _tag2_arg;
        }
      }

      public bool tag2_argIsNull { get; private set; }

      public ObscuredString tag2_cond
      {
        get
        {
          return _tag2_cond;
        }
      }

      public bool tag2_condIsNull { get; private set; }

      public ObscuredString tag3_type
      {
        get
        {
          return _tag3_type;
        }
      }

      public bool tag3_typeIsNull { get; private set; }

      public ObscuredString tag3_arg
      {
        get
        {
          return _tag3_arg;
        }
      }

      public bool tag3_argIsNull { get; private set; }

      public ObscuredString tag3_cond
      {
        get
        {
          return _tag3_cond;
        }
      }

      public bool tag3_condIsNull { get; private set; }

      public ObscuredString note
      {
        get
        {
          return _note;
        }
      }

      /// <summary>
      /// noteIsNull follows the same rule as the other flags: true for an empty field in the memory
      /// path, or for a database NULL in the query paths.
      /// </summary>
      public bool noteIsNull { get; private set; }
    }
  }
}
