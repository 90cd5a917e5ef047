/*
 * Lets Unity's name-based Invoke, InvokeRepeating, CancelInvoke and IsInvoking take a method
 * reference instead of a string, forwarding the delegate's method name to the MonoBehaviour.
 */
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Only the method name is passed on, so the delegate must point at a parameterless method
    /// declared on obj itself.
    /// </summary>
    public delegate void Method();
	public static void Invoke<T> (this T obj, Method del, float delay) where T : MonoBehaviour
	{
		obj.Invoke (del.Method.Name, delay);
	}

	public static void InvokeRepeating<T> (this T obj, Method del, float delay, float interval) where T : MonoBehaviour
	{
		obj.InvokeRepeating (del.Method.Name, delay, interval);
	}

	public static void CancelInvoke<T> (this T obj, Method del) where T : MonoBehaviour
	{
		obj.CancelInvoke (del.Method.Name);
	}

	public static bool IsInvoking<T> (this T obj, Method del) where T : MonoBehaviour
	{
		return obj.IsInvoking (del.Method.Name);
	}
}
