/*
 * Builds lookup tables from a serialized list of per-font localization entries and a list of icon
 * materials, then answers per-font queries for one language and line-break questions about single
 * characters. CreateTable must run first: it loads the fallback font, fills the character tables
 * and builds the font tables for the stored target. Every getter dereferences these tables, so
 * calling one before then fails on a null table. SetLocalizeTarget can be called again later to
 * rebuild the font tables for another language.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MELVEFEN.Main
{
  public class FlGlobalData : ScriptableObject
  {
    public string _localizeTarget;
    public List<FlFontParameter> _fontParameterList;
    public List<Material> _fontIconMaterialList;
    /// <summary>
    /// Keyed by font name; it holds only fonts whose path was set and that Resources.Load actually
    /// found.
    /// </summary>
    public Hashtable _fontTable;
    public Hashtable _fontIconMaterialTable;
    /// <summary>
    /// Each offset table is keyed by font name, gets a row for every parameter that has an entry
    /// for the target language, and is read back by the matching getter.
    /// </summary>
    public Hashtable _fontSizeOffsetTable;
    public Hashtable _fontUpperAnchorOffsetTable;
    public Hashtable _fontMiddleAnchorOffsetTable;
    public Hashtable _fontLowerAnchorOffsetTable;
    public Hashtable _fontIconOffsetTable;
    public Hashtable _fontLinespaceOffsetTable;
    /// <summary>
    /// Characters that may not begin a line: closing brackets and punctuation, small kana and sound
    /// marks, in full and half width.
    /// </summary>
    string _banPrefixChar = "!%),.:;?]}¢°’”‰′″℃、。々〉》」』】〕ぁぃぅぇぉっゃゅょゎ゛゜ゝゞァィゥェォッャュョヮヵヶ・ーヽヾ！％），．：；？］｝｡｣､･ｧｨｩｪｫｬｭｮｯｰﾞﾟ￠";
    /// <summary>
    /// Characters that may not end a line: opening brackets and currency signs; the escaped pair is
    /// a single backslash.
    /// </summary>
    string _banSuffixChar = "$([\\{£¥‘“〈《「『【〔＄（［｛｢￡￥";
    string _joinChar = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-_";
    /// <summary>
    /// Returned by GetFont for any name with no loaded font.
    /// </summary>
    Font _defaultFont;
    Hashtable _banPrefixCharTable;
    Hashtable _banSuffixCharTable;
    Hashtable _joinCharTable;

    public string LocalizeTarget{
      set{ _localizeTarget = value; }
      get{ return _localizeTarget; }
    }

    public List<Material> FontIconMaterialList{
      get{ return _fontIconMaterialList; }
    }

    public List<FlFontParameter> FontParameterList{
      get{ return _fontParameterList; }
    }

    public void CreateTable()
    {
      _defaultFont = Resources.GetBuiltinResource(
        typeof(Font), "Arial.ttf") as Font;

      CreateCharTable();

      // Uses the stored target, so a value set through LocalizeTarget has no effect until this
      // method or SetLocalizeTarget runs.
      SetLocalizeTarget(_localizeTarget);
    }

    void CreateCharTable()
    {
      if(_banPrefixCharTable == null){
        _banPrefixCharTable = new Hashtable();
      }
      if(_banSuffixCharTable == null){
        _banSuffixCharTable = new Hashtable();
      }
      if(_joinCharTable == null){
        _joinCharTable = new Hashtable();
      }
      // Cleared so repeated calls rebuild from the strings rather than keep old entries.
      _banPrefixCharTable.Clear();
      _banSuffixCharTable.Clear();
      _joinCharTable.Clear();

      for(int i=0; i<_banPrefixChar.Length; i++){
        // Hashtable.Add throws on an existing key, so repeated characters are skipped; each
        // character maps to itself and only its presence matters.
        if(_banPrefixCharTable.ContainsKey(_banPrefixChar[i])){
          continue;
        }
        _banPrefixCharTable.Add(_banPrefixChar[i], _banPrefixChar[i]);
      }
      for(int i=0; i<_banSuffixChar.Length; i++){
        if(_banSuffixCharTable.ContainsKey(_banSuffixChar[i])){
          continue;
        }
        _banSuffixCharTable.Add(_banSuffixChar[i], _banSuffixChar[i]);
      }
      for(int i=0; i<_joinChar.Length; i++){
        if(_joinCharTable.ContainsKey(_joinChar[i])){
          continue;
        }
        _joinCharTable.Add(_joinChar[i], _joinChar[i]);
      }
    }

    /// <summary>
    /// Rebuilds the icon material table and the per-font tables for the given language, without
    /// storing it in _localizeTarget. Offsets are recorded for every matching parameter, but the
    /// font only if its path loads. For example, a null font path leaves GetFont returning Arial
    /// while that font's size offset still applies.
    /// </summary>
    public void SetLocalizeTarget(string localizeTarget)
    {
      if(_fontIconMaterialTable == null){
        _fontIconMaterialTable = new Hashtable();
      }
      _fontIconMaterialTable.Clear();
      foreach(Material it in _fontIconMaterialList){
        if(it == null){
          continue;
        }
        // Keyed by material name, so two materials with the same name make Add throw.
        _fontIconMaterialTable.Add(it.name, it);
      }

      if(_fontTable == null){
        _fontTable = new Hashtable();
      }
      if(_fontSizeOffsetTable == null){
        _fontSizeOffsetTable = new Hashtable();
      }
      if(_fontUpperAnchorOffsetTable == null){
        _fontUpperAnchorOffsetTable = new Hashtable();
      }
      if(_fontMiddleAnchorOffsetTable == null){
        _fontMiddleAnchorOffsetTable = new Hashtable();
      }
      if(_fontLowerAnchorOffsetTable == null){
        _fontLowerAnchorOffsetTable = new Hashtable();
      }
      if(_fontIconOffsetTable == null){
        _fontIconOffsetTable = new Hashtable();
      }
      if(_fontLinespaceOffsetTable == null){
        _fontLinespaceOffsetTable = new Hashtable();
      }
      _fontTable.Clear();
      _fontSizeOffsetTable.Clear();
      _fontUpperAnchorOffsetTable.Clear();
      _fontMiddleAnchorOffsetTable.Clear();
      _fontLowerAnchorOffsetTable.Clear();
      _fontIconOffsetTable.Clear();
      _fontLinespaceOffsetTable.Clear();

      foreach(FlFontParameter it in _fontParameterList){
        FlFontLocalizeParameter localizeParameter = 
          it.GetLocalizeParameter(localizeTarget);
        // A font with no entry for this language gets no rows, so every getter returns its default
        // for it.
        if(localizeParameter == null){
          continue;
        }
        if(localizeParameter.FontPath != null){
          Font font = Resources.Load<Font>(localizeParameter.FontPath);
          if(font != null){
            _fontTable.Add(it.FontName, font);
          }
        }
        // A FontName repeated in the list makes Add throw part-way through, leaving the tables
        // partly filled.
        _fontSizeOffsetTable.Add(it.FontName, localizeParameter.SizeOffset);
        _fontUpperAnchorOffsetTable.Add(it.FontName, localizeParameter.UpperAnchorOffset);
        _fontMiddleAnchorOffsetTable.Add(it.FontName, localizeParameter.MiddleAnchorOffset);
        _fontLowerAnchorOffsetTable.Add(it.FontName, localizeParameter.LowerAnchorOffset);
        _fontIconOffsetTable.Add(it.FontName, localizeParameter.IconOffset);
        _fontLinespaceOffsetTable.Add(it.FontName, localizeParameter.LineSpaceOffset);
      }
    }

    public Font GetFont(string fontName)
    {
      if(!_fontTable.ContainsKey(fontName)){
        return _defaultFont;
      }
      return _fontTable[fontName] as Font;
    }
    /// <summary>
    /// Returns 0 for an unlisted font, so its size is left unadjusted.
    /// </summary>
    public int GetFontSizeOffset(string fontName)
    {
      if(!_fontSizeOffsetTable.ContainsKey(fontName)){
        return 0;
      }
      int data = (int)_fontSizeOffsetTable[fontName];
      return data;
    }
    public float GetFontUpperAnchorOffset(string fontName)
    {
      if(!_fontUpperAnchorOffsetTable.ContainsKey(fontName)){
        return 0f;
      }
      float data = (float)_fontUpperAnchorOffsetTable[fontName];
      return data;
    }
    public float GetFontMiddleAnchorOffset(string fontName)
    {
      if(!_fontMiddleAnchorOffsetTable.ContainsKey(fontName)){
        return 0f;
      }
      float data = (float)_fontMiddleAnchorOffsetTable[fontName];
      return data;
    }
    public float GetFontLowerAnchorOffset(string fontName)
    {
      if(!_fontLowerAnchorOffsetTable.ContainsKey(fontName)){
        return 0f;
      }
      float data = (float)_fontLowerAnchorOffsetTable[fontName];
      return data;
    }
    /// <summary>
    /// Vector2.zero when the font has no entry for the current language.
    /// </summary>
    public Vector2 GetFontIconOffset(string fontName)
    {
      if(!_fontIconOffsetTable.ContainsKey(fontName)){
        return Vector2.zero;
      }
      Vector2 data = (Vector2)_fontIconOffsetTable[fontName];
      return data;
    }
    public float GetFontLinespaceOffset(string fontName)
    {
      if(!_fontLinespaceOffsetTable.ContainsKey(fontName)){
        return 0f;
      }
      float data = (float)_fontLinespaceOffsetTable[fontName];
      return data;
    }
    /// <summary>
    /// Reads the table built by CreateCharTable; for example '。' gives true and 'a' gives false.
    /// </summary>
    public bool IsBanPrefixChar(char target)
    {
      if(!_banPrefixCharTable.ContainsKey(target)){
        return false;
      }
      return true;
    }
    public bool IsBanSuffixChar(char target)
    {
      if(!_banSuffixCharTable.ContainsKey(target)){
        return false;
      }
      return true;
    }
    /// <summary>
    /// True only for ASCII letters, digits, '-' and '_'; full-width letters give false.
    /// </summary>
    public bool IsJoinChar(char target)
    {
      if(!_joinCharTable.ContainsKey(target)){
        return false;
      }
      return true;
    }
  }
}
