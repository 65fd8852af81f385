/*
 * Defines a brush record and a typed collection of them.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections;

namespace CustomBrushes
{
    /// <summary>
    /// Carries a brush's name, image, optional Type, settings list and BrushForm.
    /// </summary>
    public class BrushItem
    {
        #region Brush Fields
        public string BrushName;
        public Bitmap BrushImage;
        public Type BrushType;
        public ArrayList BrushSettings;
        public CBDraw.BrushForm BrushForm;
        #endregion

        public BrushItem()
        {
        }
    }
    /// <summary>
    /// A typed collection of brushes stored through CollectionBase, whose default validation
    /// rejects null items.
    /// </summary>
    public class BrushCollection : System.Collections.CollectionBase
    {
        public virtual void Add(BrushItem item)
        {
            List.Add(item);
        }
        /// <summary>
        /// Leaves BrushType and BrushSettings null.
        /// </summary>
        public virtual void Add(string BrushName, Bitmap Image, CBDraw.BrushForm BrushForm)
        {
            Add(BrushName, Image, null, null, BrushForm);
        }
        /// <summary>
        /// Builds a BrushItem from the arguments and hands it to the single-item Add.
        /// </summary>
        public virtual void Add(string BrushName, Bitmap Image, Type BrushType, ArrayList BrushSettings, CBDraw.BrushForm BrushForm)
        {
            BrushItem tmp = new BrushItem();
            tmp.BrushName = BrushName;
            tmp.BrushImage = Image;
            tmp.BrushForm = BrushForm;
            tmp.BrushType = BrushType;
            tmp.BrushSettings = BrushSettings;
            Add(tmp);
        }
        public virtual BrushItem this[int index]
        {
            get
            {
                // The cast fails if a stored item is not a BrushItem.
                return (BrushItem)List[index];
            }
            set
            {
                List[index] = value;
            }
        }
    }
}
