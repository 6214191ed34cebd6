/*
 * Serializable records that pair an id with its Google Play and iOS achievement URLs or in-app
 * product ids.
 */
using System;
using UnityEngine;

namespace HyperCasual.PsdkSupport
{
    [Serializable]
    public class AchivementData
    {
        public string id;
        public string urlGP;
        public string urlIOS;
    }
    
    [Serializable]
    public class InappData
    {
        public string id;
        public string iapIdIOS;
        public string iapIdGP;
    }
}
