/*
 * Shows one dispatch as a list row. Setting the dispatch stores it and writes its text to the
 * label; Id reads through to the stored dispatch.
 */
using Fragment.R2.DispatchSystem;
using UnityEngine;

namespace Fragment.R2.Map.GUI
{
    /// <summary>
    /// A row of the <see cref="DispatchList"/>: the dispatch's title.
    /// </summary>
    public class DispatchInfoItem : MonoBehaviour
    {
        #region Fields

        public UILabel NameLabel;
        private Dispatch _targetDispatch;

        #endregion

        #region Properties

        public Dispatch TargetDispatch
        {
            get { return _targetDispatch; }
            // NameLabel must be assigned before this runs, and a null value throws at ToString
            // after the null has been stored.
            set
            {
                _targetDispatch = value;
                NameLabel.text = value.ToString();
            }
        }

        public int Id
        {
            // Throws until TargetDispatch has been set, since it dereferences the stored dispatch.
            get { return _targetDispatch.Id; }
        }

        #endregion
    }
}
