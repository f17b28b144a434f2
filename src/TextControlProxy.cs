/*
 * Reads and writes the RTF of a control whose type is named TextControl through reflection, with
 * no compile-time reference to that type. The Suggestions dialog uses SaveRTF for its preview and
 * LoadRTF after replacing.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace SuperSpellCheckerLibrary
{
	class TextControlProxy
	{
		public static string SaveRTF(Control c)
		{
			Object[] parameters;
			parameters = new Object[2] { "", 8 };
			Type type = c.GetType();
			System.Reflection.MethodInfo[] methods = type.GetMethods();
			foreach (System.Reflection.MethodInfo methodInfo in methods)
			{
				System.Reflection.ParameterInfo[] param = methodInfo.GetParameters();
				if (methodInfo.Name == "Save" 
					&& param.Length == 2 
					&& param[0].Name == "stringData")
				{
					methodInfo.Invoke(c, parameters);
					break;
				}
			}
			// Invoke writes an out or ref argument's result back into parameters, which is how the
			// text comes out; if no method matches, the empty string set above is returned.
			return (string)parameters[0];
		}

		public static void LoadRTF(Control c, string text)
		{
			Object[] parameters;
			parameters = new Object[2] { text, 8 };
			Type type = c.GetType();
			System.Reflection.MethodInfo[] methods = type.GetMethods();
			foreach (System.Reflection.MethodInfo methodInfo in methods)
			{
				System.Reflection.ParameterInfo[] param = methodInfo.GetParameters();
				if (methodInfo.Name == "Load" 
					&& param.Length == 2 
					&& param[0].Name == "stringData")
				{
					methodInfo.Invoke(c, parameters);
					break;
				}
			}
		}
	}
}
