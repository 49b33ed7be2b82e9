/*
 * Declares serializable, COM-visible list types of positive and negative items, each item carrying
 * only a title string; these types hold data and define no behavior.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace TwitterAnalysis
{
    [Serializable(), System.Runtime.InteropServices.ComVisible(true)]
    public class PositiveList : List<PositiveItem>
    {

    }

    [Serializable(), System.Runtime.InteropServices.ComVisible(true)]
    public class PositiveItem
    {
        public string Title;
    }

    [Serializable(), System.Runtime.InteropServices.ComVisible(true)]
    public class NegativeList : List<NegativeItem>
    {

    }

    [Serializable(), System.Runtime.InteropServices.ComVisible(true)]
    public class NegativeItem
    {
        public string Title;
    }

}
