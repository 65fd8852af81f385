/*
 * Holds one brush setting: its control name, label, position and default value, plus an Items list
 * that always starts empty.
 */
using System.Collections;

namespace CustomBrushes
{
    public class BrushSetting
    {
        public string Control;
        public string Label;
        public ArrayList Items;
        public int Position;
        public object Default;
        public BrushSetting(string tControl, string tLabel, int tPosition, object tDefault)
        {
            Control = tControl; Label = tLabel; Items = new ArrayList(); Position = tPosition; Default = tDefault;
        }
    }
}
