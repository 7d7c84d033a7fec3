/*
 * Formats collections as bracketed text, so an int[] holding 1 and 2 gives "[1 ,2]". Each branch
 * starts from "[]" and inserts items at index 1 while walking backwards, so the items end up in
 * their original order. ArrayList items that are byte[] are formatted recursively, and other items
 * use ToString. Any other input, including null, returns a single space.
 */
using System.Collections.Generic;

public class Txt
{
    // Convert ArrayList and other Arrays in to Comma seperated string.
    public static string ToString(object thing)
    {
        string result = " ";
        // The branches are independent ifs, but each tests a distinct type, so at most one of them
        // matches.
        if (thing is System.Collections.ArrayList)
        {
            System.Collections.ArrayList array = thing as System.Collections.ArrayList;
            result = "[]";
            // Walking from the last item and inserting right after "[" puts the first item first:
            // for 1 and 2, "[]" becomes "[2 ,]" and then "[1 ,2 ,]".
            for (int i = array.Count - 1; i >= 0; i--)
            {
                // A nested byte[] comes back as bracketed text such as "[7 ,8]", which is inserted
                // followed by " ,".
                if (array[i] is byte[])
                    result = result.Insert(1, Txt.ToString(array[i]) + " ,");
                else
                    result = result.Insert(1, array[i].ToString() + " ,");
            }
            // Strips the last " ," before "]". For example, "[1 ,2 ,]" becomes "[1 ,2]". An empty
            // collection stays "[]".
            if (result.Length != 2)
                result = result.Remove(result.Length - 3, 2);
        }
        if (thing is byte[])
        {
            byte[] array = thing as byte[];
            result = "[]";
            for (int i = array.Length - 1; i >= 0; i--)
            {
                result = result.Insert(1, array[i].ToString() + " ,");
            }
            if (result.Length != 2)
                result = result.Remove(result.Length - 3, 2);
        }
        if (thing is float[])
        {
            float[] array = thing as float[];
            result = "[]";
            for (int i = array.Length - 1; i >= 0; i--)
            {
                // float.ToString uses the current culture, so the decimal separator can be a
                // comma, and 1.5 may show as 1,5.
                result = result.Insert(1, array[i].ToString() + " ,");
            }
            if (result.Length != 2)
                result = result.Remove(result.Length - 3, 2);
        }
        if (thing is int[])
        {
            int[] array = thing as int[];
            result = "[]";
            for (int i = array.Length - 1; i >= 0; i--)
            {
                result = result.Insert(1, array[i].ToString() + " ,");
            }
            if (result.Length != 2)
                result = result.Remove(result.Length - 3, 2);
        }
        if (thing is string[])
        {
            string[] array = thing as string[];
            result = "[]";
            for (int i = array.Length - 1; i >= 0; i--)
            {
                result = result.Insert(1, array[i].ToString() + " ,");
            }
            if (result.Length != 2)
                result = result.Remove(result.Length - 3, 2);
        }
        if (thing is List<string>)
        {
            List<string> array = thing as List<string>;
            result = "[]";
            for (int i = array.Count - 1; i >= 0; i--)
            {
                result = result.Insert(1, array[i].ToString() + " ,");
            }
            // A length of 2 means nothing was inserted. Only this branch shows an empty
            // collection as "[empty]".
            if (result.Length != 2)
                result = result.Remove(result.Length - 3, 2);
            else
                result = "[empty]";
        }
        return result;
    }


}
