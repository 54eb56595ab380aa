// Stand-in for the Stan's Assets Android plug-in's singleton base (not the plug-in): Instance makes
// its object on first use and keeps it across scene loads.
using System;
using System.Collections;
using UnityEngine;

namespace SA.Common.Pattern
{
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<T>();
				}
				return _instance;
			}
		}

		/// <summary>Gives the answer on the next frame, as the device's services answer later.</summary>
		protected void AnswerLater(Action pAnswer)
		{
			StartCoroutine(Answer(pAnswer));
		}

		IEnumerator Answer(Action pAnswer)
		{
			yield return null;
			pAnswer();
		}
	}
}
