/*
 * Declares an attribute holding a Name string, plus an enum extension that returns the
 * DescriptionAttribute text on the value's field, or the value's own name when the field has none.
 */
using UnityEngine;
using System;

namespace LORVETRO
{
	public class FiledNameAttribute : System.Attribute 
	{
		public string Name;

		public FiledNameAttribute(string name) 
		{
			this.Name = name;
		}
	}

	public static class AttributeHelper
	{
		public static string GetAttribute(this Enum value)
		{
			//在类型中获取它的成员类型，然后使用成员类型信息执行GetCustomAttributes以获取任何属性
			System.ComponentModel.DescriptionAttribute[] attributes = (System.ComponentModel.DescriptionAttribute[])value.GetType().GetField(value.ToString()).
				GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
			return attributes.Length>0?attributes[0].Description:value.ToString();
		}
	}
}
