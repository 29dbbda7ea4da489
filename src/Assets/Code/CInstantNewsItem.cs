/*
 * A news item with no fields or text logic of its own, identified by type code 7.
 */
using System;
using UnityEngine;

namespace Assets.Code
{
    [Serializable]
    class CInstantNewsItem : NewsItem
    {

        public CInstantNewsItem()
            : base("", -1, -1)
        {
        }

        public virtual int GetType() { return 7; }
    }
}
