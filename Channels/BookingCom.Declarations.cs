/*
 * Declares shared members of a partial form class: two predicates that match a BDCPromotion
 * against the first selected promotion in the list view, by ID or by name, plus a struct of
 * room-type form values and an enum of image kinds.
 */
using SdlBase;
using SdlBase.LordaliaWCF;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Channels
{
    public partial class BookingCom : FormTemplate
    {
        #region Fields
        #region Constants
        private static string mEncryption_key = @"ENCRYPTION_KEY_PLACEHOLDER";
        #endregion
        #endregion

        #region Lambda expressions
        #region 2019/11/08
        /// <summary>
        /// Needs at least one selected item, and its Tag must hold a boxed int, or the index or the
        /// cast throws.
        /// </summary>
        private bool IsSelectedPromotionById(BDCPromotion P) { return P.PromotionID == (int)listViewPromotions.SelectedItems[0].Tag; }
        private bool IsSelectedPromotionByName(BDCPromotion P) { return P.Name == listViewPromotions.SelectedItems[0].SubItems[mPromoNameColumn].Text; }
        #endregion
        #endregion

        private struct RoomTypeFormInfo
        {
            public List<WebRoomType.RoomTypeFacility> Facilities;
            public string ChildPolicy;
            public double FloorSize;
            public bool Smoking;
            public List<WebRoomType.RoomTypeBedSetup> BedSetups;
            public int ProductTypeID;
        }

        private enum imageType { logo, main, small, rooms, facilities }
    }
}
