using System.IO;
using UnityEngine;
using ProtoBuf;

/// <summary>
/// A protobuf-net model kept in a file in Application.persistentDataPath; a missing file gives a
/// new model.
/// </summary>
public static class SaveFile {
	public static T Load<T>(string name) where T : new() {
		string path = Path.Combine(Application.persistentDataPath, name);
		if (!File.Exists(path)) {
			return new T();
		}
		using (FileStream stream = File.OpenRead(path)) {
			return Serializer.Deserialize<T>(stream);
		}
	}

	public static void Save<T>(string name, T model) {
		using (FileStream stream = File.Create(Path.Combine(Application.persistentDataPath, name))) {
			Serializer.Serialize(stream, model);
		}
	}
}
