/*
 * A test panel built with Unity's immediate-mode GUI. Its buttons call the LogNCrash API or raise
 * exceptions and log entries so the callbacks installed by Initialize can be exercised. Button
 * rectangles are fixed pixel positions. OnGUI redraws them every GUI event, and each button's
 * block runs only on the event in which it is clicked.
 */
using UnityEngine;
using System.Collections;

using Toast.LogNCrash;

namespace Toast.LogNCrash
{
	public class SampleScript : MonoBehaviour
	{
		void Start()
		{
		}
		
		void Function1()
		{
			Function2();
		}
		
		void Function2()
		{
			Function3();
		}
		
		void Function3()
		{
			Function4();
		}
		
		void Function4()
		{
			int [] a = new int[1];
		}

		/// <summary>
		/// Sends 20 info messages about one frame apart; each message starts its own send
		/// coroutine.
		/// </summary>
		IEnumerator PlayDeath()
		{
			for(int i =0;i<20;i++)
			{
				LogNCrash.SendInfo("LogNCrash SendMessage : " + i);
				yield return new WaitForSeconds(0.001f);
			}
		}

		void Update()
		{
		}
		
		void OnGUI()
		{
			if (GUI.Button(new Rect( 15, 0, 200, 80 ), "Init"))
			{
				LogNCrash.Initialize();
			}
			if (GUI.Button(new Rect( 15, 85, 200, 80 ), "DivideByZeroException"))
			{
				Function1();
			}
			if (GUI.Button(new Rect( 15, 170, 200, 80 ), "NULLPointException"))
			{
				// Writing through a null array throws NullReferenceException, which Unity logs as
				// an Exception and the registered callback reports once as FATAL.
				int[] tmp = null;
				tmp[0] = 1;
			}
			if (GUI.Button(new Rect( 250, 85, 200, 80 ), "AddCustomField"))
			{
				// The key is not reserved, so it is stored and appended to every later report.
				LogNCrash.AddCustomField("AddCustomField", "Teltedex");
			}
			if (GUI.Button(new Rect( 250, 170, 200, 80 ), "RemoveCustomField"))
			{
				// Removing a key that is not present leaves the table unchanged.
				LogNCrash.RemoveCustomField("Your Game");
			}
			if (GUI.Button(new Rect( 250, 0, 200, 80 ), "SendMessage"))
			{
				LogNCrash.SendInfo("LogNCrash SendMessage");
			}
			if (GUI.Button(new Rect( 15, 260, 150, 40 ), "Handled Info"))
			{
				try{
					int[] a = new int[1];
				}catch(System.Exception e)
				{
					LogNCrash.SendInfo("Handled Exception", e);
				}
			}
			if (GUI.Button(new Rect( 170, 260, 150, 40 ), "Handled warn"))
			{
				try{
					int[] a = new int[1];
				}catch(System.Exception e)
				{
					LogNCrash.SendWarn("Handled Exception", e);
				}
			}
			if (GUI.Button(new Rect( 325, 260, 150, 40 ), "Handled error"))
			{
				try{
					int[] a = new int[1];
				}catch(System.Exception e)
				{
					LogNCrash.SendError("Handled Exception", e);
				}
			}
			if (GUI.Button(new Rect( 65, 305, 150, 40 ), "Handled fatal"))
			{
				try{
					int[] a = new int[1];
				}catch(System.Exception e)
				{
					LogNCrash.SendFatal("Handled Exception", e);
				}
			}
			if (GUI.Button(new Rect( 220, 305, 150, 40 ), "Handled debug"))
			{
				try{
					int[] a = new int[1];
				}catch(System.Exception e)
				{
					LogNCrash.SendDebug("Handled Exception", e);
				}
			}
			if (GUI.Button(new Rect( 65, 350, 150, 40 ), "IndexOut"))
			{
				int[] a = new int[1];
				// Index 1 on a one-element array throws IndexOutOfRangeException.
				a[1] = 5;
			}
			if (GUI.Button(new Rect( 220, 350, 150, 40 ), "FormatException"))
			{
				int number = 0;
				// Parsing non-digits throws FormatException.
				number = int.Parse("abc");
			}
			if (GUI.Button(new Rect( 65, 405, 150, 40 ), "Warn"))
			{
				// A Warning passes the first-seen check, but the callback reports only Exception
				// and Assert types, so nothing is sent.
				Debug.LogWarning("Warn");
			}
			if (GUI.Button(new Rect( 220, 405, 150, 40 ), "Error"))
			{
				// An Error is reported only when Unity supplies a non-empty stack trace with it.
				Debug.LogError("error");
			}
		}
	}
}
