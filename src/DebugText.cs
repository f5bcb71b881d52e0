/*
 * Keeps a rolling on-screen log: each SetText appends a line, and once the text exceeds twelve
 * lines the oldest line is dropped.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugText : Singleton<DebugText>
{
    public Text text;

    public void SetText( string log )
    {
        text.text += "\n" + log;
        var logarray = text.text.Split('\n');
        // Only the first line is removed per call, which is enough because each call adds exactly
        // one.
        if( logarray.Length > 12 )
        {
            string tmp = string.Empty;
            for( int i = 1; i < logarray.Length; i++ )
            {
                tmp += logarray[ i ] + ( i == logarray.Length - 1 ? string.Empty : "\n" );
            }
            text.text = tmp;
        }
    }
}
