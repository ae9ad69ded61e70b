/*
 * Stores objects as JSON files in a data folder under Application.persistentDataPath using
 * Newtonsoft.Json; the non-generic base owns the folder path and deletion, the generic class loads
 * and saves one T. Every I/O or parse exception is logged through Debug.LogException and
 * swallowed, so Load returns null both for a missing file and for a failure, and saves report
 * nothing to the caller.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = System.Object;

namespace drataVio.core
{
    public abstract class FileSerializer
    {
        /// <summary>
        /// Computed once at type initialisation and shared by every FileSerializer&lt;T&gt;.
        /// </summary>
        protected static readonly string storagePath = Path.Combine(Application.persistentDataPath, "data");
        
        protected FileSerializer () {}
        
        public static void Delete(string filename)
        {
            try
            {
                var fileInfo = new FileInfo(Path.Combine(storagePath, filename));
                fileInfo.Delete();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
    
    public class FileSerializer<T> : FileSerializer where T : class
    {
        public FileSerializer() { }
        
        public T Load(string filename)
        {
            try
            {
                var filePath = Path.Combine (storagePath, filename);
                // A missing file, or a missing folder, returns null without logging anything.
                if (!File.Exists(filePath))
                    return null;
                using (var r = new Newtonsoft.Json.JsonTextReader(File.OpenText (filePath))) {
                    var ser = new Newtonsoft.Json.JsonSerializer();
                    return ser.Deserialize<T>(r);
                }
            }
            catch(Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        public void Save (string filename, T obj)
        {
            try
            {
                if (!Directory.Exists (storagePath)) {
                    Directory.CreateDirectory(storagePath);
                }
                // CreateText truncates an existing file of the same name and writes UTF-8.
                using (var writer = File.CreateText(Path.Combine (storagePath, filename))) {
                    var ser = new Newtonsoft.Json.JsonSerializer();
                    ser.Serialize(writer, obj);
                }
            }
            catch(Exception e)
            {
                Debug.LogException(e);
            }
        }
        
        public void SaveOne (string filename, string pattern, T obj)
        {
            try
            {
                if (!Directory.Exists (storagePath)) {
                    Directory.CreateDirectory(storagePath);
                } else {
                    var sb = new StringBuilder();
                    sb.Append("SaveOne(").Append(filename).Append(", ").Append(pattern).Append(") - ");
                    // Deletes every file matching the wildcard pattern before writing, e.g.
                    // pattern "save_*.json" clears older saves so only the new one matching it is
                    // left.
                    foreach (var file in Directory.GetFiles(storagePath, pattern))
                    {
                        var fileInfo = new FileInfo(file);
                        var length = fileInfo.Length;
                        fileInfo.Delete();
                        // Integer division logs whole kilobytes: 1500 bytes shows as 1 kb,
                        // anything under 1024 as 0 kb.
                        sb.Append(Path.GetFileName(file)).Append(" (").Append(length / 1024).Append(" kb) ");
                    }
                    Debug.Log(sb.ToString());
                }
                using (var writer = File.CreateText(Path.Combine (storagePath, filename))) {
                    var ser = new Newtonsoft.Json.JsonSerializer();
                    ser.Serialize(writer, obj);
                }
            }
            catch(Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
