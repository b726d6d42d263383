/*
 * Event data for a selection: it carries the photo tile that became selected.
 */
using System;

namespace ZaldeVex
{
    public class FotoSelectedArgs : EventArgs
    {
        public aisFotoItem Item { get; protected set; }

        public FotoSelectedArgs(aisFotoItem item)
        {
            Item = item;
        }
    }
}
