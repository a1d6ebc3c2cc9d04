/*
 * Holds the bone-name lists used to mix animation on the upper and lower body, with a name for
 * each half and suffix constants. Clone copies both lists into new arrays, so the copy shares no
 * array with its source. The UpName and DownName setters pass each new name on to SetUpBoneName
 * and SetDownBoneName.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Stars
{
    // 角色骨骼数据块
    public class STModelMixBoneData
    {
        public const string msUpBoneExt = "_UpBone";
        public const string Format_MixBoneCount = "MixBoneCount: ";
        public const string Format_MixBone = "MixBone: ";

        public STModelMixBoneData()
        {
        }

        public const string msDownBoneExt = "_DownBone";

        protected string mUpName = string.Empty;

        /// <summary>
        /// Starts as an empty array, so a new instance returns empty lists rather than null.
        /// </summary>
        protected string[] mUpBoneList = new string[0];

        protected string mDownName = string.Empty;

        protected string[] mDownBoneList = new string[0];

        List<string> nlist = new List<string>();

        protected void Clear()
        {
            // Both lists are null until Clone assigns fresh arrays.
            UpBoneList = null;
            DownBoneList = null;
        }

        internal bool Clone(STModelMixBoneData data)
        {
            Clear();

            // Both source lists must be non-null. Each is copied element by element into a new
            // array, so later edits to the source arrays do not reach this copy.
            int upcount = data.UpBoneList.Length;
            UpBoneList = new string[upcount];
            for (int j = 0; j < upcount; ++j)
            {
                UpBoneList[j] = data.UpBoneList[j];
            }

            int dwcount = data.DownBoneList.Length;
            DownBoneList = new string[dwcount];
            for (int j = 0; j < dwcount; ++j)
            {
                DownBoneList[j] = data.DownBoneList[j];
            }

            return true;
        }

        public bool Load(UEBinaryFile fs, uint version)
        {
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            return true;
        }

        public void SetDownBoneName(string name)
        {
        }

        public void SetUpBoneName(string name)
        {
        }

        public string[] DownBoneList
        {
            get { return mDownBoneList; }
            set { mDownBoneList = value; }
        }

        public string DownName
        {
            get { return mDownName; }
            set
            {
                // Stores the name before passing it on, so SetDownBoneName sees the same value
                // that the getter returns.
                mDownName = value;
                SetDownBoneName(mDownName);
            }
        }

        public string[] UpBoneList
        {
            get { return mUpBoneList; }
            set { mUpBoneList = value; }
        }

        public string UpName
        {
            get { return mUpName; }
            set
            {
                mUpName = value;
                SetUpBoneName(mUpName);
            }
        }
    }
}
