/*
 * A ScriptableObject asset that holds one language's cut-scene scenarios: named sheets of rows,
 * each row a subtitle text, a voice file, an event type and its string and float parameters.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Entity_CutSceneScenario : ScriptableObject
{
    public List<Sheet> sheets = new List<Sheet>();

    [Serializable]
    public class Sheet
    {
        public string name = string.Empty;
        public List<Param> list = new List<Param>();
    }

    [Serializable]
    public class Param
    {
        public string name;
        public string voiceFileName;
        public string eventType;
        public string param_string;
        public float param_float;
    }
}
