/*
 * Generic singleton: Instance returns the cached component, else finds one in the scene, else
 * creates a GameObject named after T.
 */
using UnityEngine;

namespace PelviRio
{
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		protected static T instance = null;

		public static T Instance
		{
			get
			{
				if(instance == null)
				{
					instance = FindObjectOfType<T>();

					if(instance == null)
					{
						instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
				}
				
				return instance;
			}
		}
		
		public Singleton()
		{ }
	}
}
