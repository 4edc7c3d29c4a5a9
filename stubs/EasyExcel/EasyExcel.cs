// Stand-in for the EasyExcel table library (own code, not EasyExcel's): rows read from JSON tables under Resources/EasyExcel.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace EasyExcel
{
    /// <summary>Marks the field that Get&lt;T&gt;(key) looks rows up by.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EEKeyField : Attribute
    {
    }

    /// <summary>One table row.</summary>
    [Serializable]
    public abstract class EERowData
    {
        public virtual void OnAfterSerialized()
        {
        }
    }

    /// <summary>One table (sheet) of rows.</summary>
    public abstract class EERowDataCollection
    {
        public abstract void AddData(EERowData data);
        public abstract int GetDataCount();
        public abstract EERowData GetData(int index);
        public abstract void OnAfterSerialized();
    }

    /// <summary>
    /// Loads every GameConfig_&lt;Row&gt;_Sheet class of the loaded assemblies from
    /// Resources/&lt;folder&gt;/&lt;Row&gt; (a JSON array of rows; keys are the row's serialized
    /// field names without the leading underscore).
    /// </summary>
    public class EEDataManager
    {
        private const string SheetPrefix = "GameConfig_";
        private const string SheetSuffix = "_Sheet";

        private readonly string folder;
        private readonly Dictionary<Type, EERowDataCollection> sheets = new Dictionary<Type, EERowDataCollection>();
        private bool loaded;

        public EEDataManager() : this(null)
        {
        }

        /// <summary>resourcesFolder: folder under Resources holding the tables; null means "EasyExcel".</summary>
        public EEDataManager(string resourcesFolder)
        {
            folder = string.IsNullOrEmpty(resourcesFolder) ? "EasyExcel" : resourcesFolder;
        }

        public void Load()
        {
            sheets.Clear();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = Array.FindAll(e.Types, t => t != null);
                }
                foreach (Type sheetType in types)
                {
                    if (sheetType.IsAbstract || !typeof(EERowDataCollection).IsAssignableFrom(sheetType)) continue;
                    if (!sheetType.Name.StartsWith(SheetPrefix) || !sheetType.Name.EndsWith(SheetSuffix)) continue;
                    string rowName = sheetType.Name.Substring(SheetPrefix.Length,
                        sheetType.Name.Length - SheetPrefix.Length - SheetSuffix.Length);
                    string rowFullName = string.IsNullOrEmpty(sheetType.Namespace) ? rowName : sheetType.Namespace + "." + rowName;
                    Type rowType = sheetType.Assembly.GetType(rowFullName);
                    if (rowType == null || !typeof(EERowData).IsAssignableFrom(rowType)) continue;
                    sheets[rowType] = LoadSheet(sheetType, rowType, rowName);
                }
            }
            loaded = true;
        }

        /// <summary>The table's rows in file order (a new list each call; empty when the table is missing).</summary>
        public List<T> GetList<T>() where T : EERowData
        {
            if (!loaded) Load();
            List<T> list = new List<T>();
            EERowDataCollection sheet;
            if (sheets.TryGetValue(typeof(T), out sheet))
            {
                for (int i = 0; i < sheet.GetDataCount(); i++) list.Add(sheet.GetData(i) as T);
            }
            return list;
        }

        /// <summary>The row whose [EEKeyField] field equals key, or null.</summary>
        public T Get<T>(object key) where T : EERowData
        {
            FieldInfo keyField = null;
            foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsDefined(typeof(EEKeyField), true)) keyField = f;
            }
            if (keyField == null || key == null) return null;
            object wanted;
            try
            {
                wanted = Convert.ChangeType(key, keyField.FieldType);
            }
            catch (Exception)
            {
                return null;
            }
            foreach (T row in GetList<T>())
            {
                if (row != null && Equals(keyField.GetValue(row), wanted)) return row;
            }
            return null;
        }

        private EERowDataCollection LoadSheet(Type sheetType, Type rowType, string rowName)
        {
            EERowDataCollection sheet = (EERowDataCollection)Activator.CreateInstance(sheetType, true);
            TextAsset text = Resources.Load<TextAsset>(folder + "/" + rowName);
            if (text == null || string.IsNullOrWhiteSpace(text.text)) return sheet;
            FieldInfo[] fields = rowType.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (JToken item in JArray.Parse(text.text))
            {
                JObject obj = item as JObject;
                if (obj == null) continue;
                EERowData row = (EERowData)Activator.CreateInstance(rowType, true);
                foreach (FieldInfo field in fields)
                {
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), true)) continue;
                    string key = field.Name.StartsWith("_") ? field.Name.Substring(1) : field.Name;
                    JToken value = obj.GetValue(key, StringComparison.Ordinal) ?? obj.GetValue(key, StringComparison.OrdinalIgnoreCase);
                    if (value == null || value.Type == JTokenType.Null) continue;
                    field.SetValue(row, value.ToObject(field.FieldType));
                }
                sheet.AddData(row);
            }
            sheet.OnAfterSerialized();
            return sheet;
        }
    }
}
