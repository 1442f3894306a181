/*
 * A ScriptableObject asset that holds one language's text entries, grouped into named categories
 * of name, key and description records.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Entity_LanguageFileList : ScriptableObject
{
    public string language = string.Empty;
    public List<Category> categoryList = new List<Category>();

    /// <summary>
    /// Serializable, so Unity stores these nested lists inside the asset.
    /// </summary>
    [Serializable]
    public class Category
    {
        public string name = string.Empty;
        public List<Param> paramList = new List<Param>();
    }

    [Serializable]
    public class Param
    {
        public string name;
        public string key;
        public string description;
    }
}
