// Stand-in of Easy Save 2: ES2Type, the base of each saved class's serializer; subclasses are found by reflection in the loaded assemblies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public abstract class ES2Type
{
	static readonly Dictionary<Type, ES2Type> found = new Dictionary<Type, ES2Type>();
	static readonly HashSet<Assembly> searched = new HashSet<Assembly>();

	/// <summary>The class that this ES2Type saves.</summary>
	public readonly Type type;

	protected ES2Type(Type type)
	{
		this.type = type;
	}

	/// <summary>Writes the fields of data with writer.Write(value, fieldName).</summary>
	public abstract void Write(object data, ES2Writer writer);

	/// <summary>Builds an object from the fields that Write wrote, read with reader.Read*(fieldName).</summary>
	public abstract object Read(ES2Reader reader);

	internal static ES2Type Get(Type type)
	{
		lock (found)
		{
			ES2Type es2Type;
			if (!found.TryGetValue(type, out es2Type))
			{
				SearchNewAssemblies();
				found.TryGetValue(type, out es2Type);
			}
			if (es2Type == null)
			{
				throw new NotSupportedException("ES2: no ES2Type saves " + type);
			}
			return es2Type;
		}
	}

	/// <summary>Only the assemblies loaded since the last search, and only those that can see ES2Type.</summary>
	static void SearchNewAssemblies()
	{
		Assembly own = typeof(ES2Type).Assembly;
		string ownName = own.GetName().Name;
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			if (!searched.Add(assembly))
			{
				continue;
			}
			if (assembly != own && !assembly.GetReferencedAssemblies().Any(name => name.Name == ownName))
			{
				continue;
			}
			foreach (Type candidate in LoadableTypes(assembly))
			{
				if (candidate.IsAbstract || !typeof(ES2Type).IsAssignableFrom(candidate) || candidate.GetConstructor(Type.EmptyTypes) == null)
				{
					continue;
				}
				var es2Type = (ES2Type)Activator.CreateInstance(candidate);
				if (!found.ContainsKey(es2Type.type))
				{
					found.Add(es2Type.type, es2Type);
				}
			}
		}
	}

	static IEnumerable<Type> LoadableTypes(Assembly assembly)
	{
		try
		{
			return assembly.GetTypes();
		}
		catch (ReflectionTypeLoadException e)
		{
			return e.Types.Where(t => t != null);
		}
	}
}
