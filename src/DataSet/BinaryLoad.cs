using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DataSet
{
	/// <summary>
	/// データシート読み込み。Resources/DataSet/&lt;name&gt;.json はレコードの配列
	/// </summary>
	public static class BinaryLoad
	{
		/// <summary>
		/// Read as the binary formatter stores them: [Serializable] records by field name, private
		/// ones too, made without running their constructors.
		/// </summary>
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldContractResolver() };

		public static List<T> ReadDataSet<T>()
		{
			return ReadDataSet<T>(typeof(T).Name);
		}
		public static List<T> ReadDataSet<T>(string name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, "Resources", "DataSet", name + ".json");
			return Read<List<T>>(File.ReadAllText(path));
		}
		public static T Read<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		private class FieldContractResolver : DefaultContractResolver
		{
			public FieldContractResolver()
			{
				IgnoreSerializableAttribute = false;
			}
			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract contract = base.CreateObjectContract(objectType);
				if (objectType.IsDefined(typeof(SerializableAttribute), false))
				{
					contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
					contract.DefaultCreatorNonPublic = false;
				}
				return contract;
			}
		}
	}
}
