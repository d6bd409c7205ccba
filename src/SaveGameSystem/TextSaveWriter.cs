/*
 * Debug writer that cannot read saves and writes a save as readable text. The output goes to
 * test.txt under the save-game path, and the stream argument is not written to. Each object entry
 * lists its type and Id, then each stored value with its runtime type, then each reference with
 * the target's type and Id. A blank line separates the entries.
 */
using System;
using System.IO;

namespace SaveGameSystem
{
    public class TextSaveWriter : ISaveWriter {
            public SaveSettings Settings { get; set; }
            public SaveGame ReadSave(Stream stream)
            {
                throw new NotSupportedException("Reading text saves is not supported.");
            }

            public void WriteSave(SaveGame save, Stream stream)
            {
                using (var writer = new StreamWriter(new FileStream(Config.GetSaveGamePath() + "/test.txt", FileMode.Create)))
                {
                    writer.WriteLine("Timestamp: " + save.Timestamp + " Description:  " + save.Description);
                    foreach (var objectData in save.Data)
                    {
                        // Example header line: "Foo ID 3 (static)", with the static marker only
                        // for static data.
                        writer.Write(objectData.StoredObjectType.Name + " ID " + objectData.Id);
                        writer.WriteLine(objectData.IsStaticData ? " (static)" : string.Empty);
                        foreach (var value in objectData.ValueElements)
                        {
                            writer.Write("  ");
                            // A null value has no runtime type, so its line reads only "  Name =
                            // ".
                            if (value.Value != null)
                            {
                                writer.Write(value.Value.GetType().Name);
                                writer.Write(" ");
                            }
                            writer.Write(value.Name);
                            writer.Write(" = ");
                            // WriteLine(object) writes the value's ToString text, or an empty
                            // string for null.
                            writer.WriteLine(value.Value);
                        }
                        foreach (var target in objectData.ReferenceElements)
                        {
                            // GetDataById returns null for ids of 0 or below, so a null reference
                            // prints without a type, e.g. "  Target => 0".
                            var targetData = save.GetDataById(target.TargedId);
                            writer.Write("  ");
                            if (targetData != null)
                            {
                                writer.Write(targetData.StoredObjectType.Name);
                                writer.Write(" ");
                            }
                            writer.Write(target.Name);
                            writer.Write(" => ");
                            writer.WriteLine(target.TargedId);
                        }
                        writer.WriteLine();
                    }
                }
            }
        }
}
