    /*
     * Keeps the player's coin, hint, shuffle and clue counts and time-limited discount cards in
     * one RecordItemData object, saved as JSON under the "item_data"/"data" key. InitData must run
     * first to load that record or build defaults. After that, the four count properties clamp at
     * zero and rewrite the whole record on every change. AddItem and UseItem adjust counts and
     * send change notifications. AddItemByID turns a table item into coins or a discount, and the
     * CostAfterDiscount methods apply the stored percentage only while its expiry is still ahead
     * of the current time.
     */
    using UnityEngine;
    using SelbeRix.Utils;
    using System;
    using System.Linq;

    public class ItemDataMgr: Singleton<ItemDataMgr>
    {
        /// <summary>
        /// Replaced with a new object when a saved record is loaded, so a reference taken from
        /// ItemData before InitData does not see the loaded values.
        /// </summary>
        private RecordItemData _itemData = new RecordItemData();

        public RecordItemData ItemData
        {
            get
            {
                return _itemData;
            }
        }

        public void InitData()
        {
            Debugger.LogD("ItemDataMgr InitData...");
            _loadDataFromRecord();
        }

        public void ResetData()
        {
            // Overwrites counts and discount expiries with defaults and saves at once; discount
            // percentages keep their old values but stop applying because their expiries are
            // zeroed.
            _initRecordData();
        }

        public int Coin
        {
            get
            {
                return _itemData.goldCoin;
            }
            private set
            {
                // Negative results are stored as zero, e.g. 30 coins minus 50 leaves 0, and each
                // change writes the full record to storage.
                _itemData.goldCoin = Mathf.Max(value, 0);

                _saveDataToRecord();
            }
        }

        public int Hint
        {
            get
            {
                return _itemData.hint;
            }
            private set
            {
                _itemData.hint = Mathf.Max(value, 0);
                _saveDataToRecord();
            }
        }

        public int Shuffle
        {
            get
            {
                return _itemData.shuffle;
            }
            private set
            {
                _itemData.shuffle = Mathf.Max(value, 0);
                _saveDataToRecord();
            }
        }

        public int Clue
        {
            get
            {
                return _itemData.clue;
            }
            private set
            {
                _itemData.clue = Mathf.Max(value, 0);
                _saveDataToRecord();
            }
        }

        private void _loadDataFromRecord()
        {
            string jsonValue = DataStorage.GetString("item_data", "data", "{}");
            // The text "{}", also passed to GetString as the fallback, means nothing has been
            // saved yet, so defaults are built and saved instead of deserializing an empty object.
            if (!jsonValue.Equals("{}"))
            {
                _itemData = Utility.JsonToClass<RecordItemData>(jsonValue);
            }
            else
            {
                _initRecordData();
            }
        }

        private void _saveDataToRecord()
        {
            string jsonValue = Utility.classToJson<RecordItemData>(_itemData);
            // Serializes the full record, so a field set directly on _itemData is persisted by the
            // next setter or AddItem call that reaches here.
            DataStorage.SetString("item_data", "data", jsonValue, true);
        }

        public void _initRecordData()
        {
            _itemData.goldCoin = DictGameConstMgr.GetValueByKey<int>("initCoinNum");

            if (SelbeRix.Utils.BuildSettings.IsDebug)
                _itemData.goldCoin += 100000;    //加10W金币，测试用

            _itemData.hint = 0;
            _itemData.shuffle = 0;
            _itemData.clue = 0;

            // A zero file time lies far in the past, so every IsDiscountAvailable check returns
            // false after a reset.
            _itemData.disCountPeriodTimeForHint = 0;
            _itemData.disCountPeriodTimeForShuffle = 0;
            _itemData.disCountPeriodTimeForClue = 0;
            _saveDataToRecord();
        }

        public void AddItem(ItemType itemType, int num, ItemSourceType sourceType, MiniGameID miniGameID = MiniGameID.None)
        {
            // Counts go through the clamping setters, so a negative num acts like spending. The
            // discount-card cases only save, because AddItemByID has already written the
            // percentage and expiry before calling here.
            switch (itemType)
            {
                case ItemType.clue:
                    Clue += num;
                    MessageEventMgr.Instance.SendNotification("msg_clue_count_changed", null);
                    break;
                case ItemType.coin:
                    Coin += num;
                    if (sourceType == ItemSourceType.FromIap)
                    {
                        // Only coins from in-app purchases are also added to the event data tally.
                        Singleton<EventDataMgr>.Instance.CoinCountFromIap += num;
                    }
                    break;
                case ItemType.hint:
                    Hint += num;
                    MessageEventMgr.Instance.SendNotification("msg_hint_count_changed", null);
                    break;
                case ItemType.shuffle:
                    Shuffle += num;
                    MessageEventMgr.Instance.SendNotification("msg_shuffle_count_changed", null);
                    break;
                case ItemType.discountCardCommon:
                    _saveDataToRecord();
                    break;
                case ItemType.discountCardHint:
                    _saveDataToRecord();
                    break;
                case ItemType.discountCardShuffle:
                    _saveDataToRecord();
                    break;
                case ItemType.discountCardClue:
                    _saveDataToRecord();
                    break;
                default:
                    break;
            }

            // Reported for every item type, including unmatched ones that changed nothing.
            Singleton<GTADataMgr>.Instance.OnGotItem(itemType, num, sourceType, miniGameID);
        }

        public void AddItemByID(int itemID, ItemSourceType sourceType)
        {
            int durationInSeconds = DictGameConstMgr.GetValueByKey<int>("discountDuration");
            // The expiry is the local time now plus the configured duration, held as a file time
            // in the long fields; e.g. a duration of 3600 keeps the discount active for one hour
            // after this call.
            long periodFiletime = (DateTime.Now + TimeSpan.FromSeconds(durationInSeconds)).ToFileTime();
            DictItem dictItem = DictItemMgr.GetItemByID(itemID);
            if (dictItem != null)
            {
                // An item type not listed below is ignored, with no save and no report.
                switch (dictItem.type)
                {
                    case (int)ItemType.coin:
                        AddItem(ItemType.coin, int.Parse(dictItem.param), sourceType);
                        break;
                    case (int)ItemType.discountCardCommon:
                        // The param text is read as a float and truncated, so "80.9" stores 80.
                        // The common card gives the same percentage and expiry to all three items.
                        _itemData.discountPercentageForHint = (int)float.Parse(dictItem.param);
                        _itemData.disCountPeriodTimeForHint = periodFiletime;
                        _itemData.discountPercentageForShuffle = (int)float.Parse(dictItem.param);
                        _itemData.disCountPeriodTimeForShuffle = periodFiletime;
                        _itemData.discountPercentageForClue = (int)float.Parse(dictItem.param);
                        _itemData.disCountPeriodTimeForClue = periodFiletime;
                        // Called after the fields are set so that its save persists them.
                        AddItem(ItemType.discountCardCommon, 1, sourceType);
                        break;
                    case (int)ItemType.discountCardHint:
                        _itemData.discountPercentageForHint = (int)float.Parse(dictItem.param);
                        _itemData.disCountPeriodTimeForHint = periodFiletime;
                        AddItem(ItemType.discountCardHint, 1, sourceType);
                        break;
                    case (int)ItemType.discountCardShuffle:
                        _itemData.discountPercentageForShuffle = (int)float.Parse(dictItem.param);
                        _itemData.disCountPeriodTimeForShuffle = periodFiletime;
                        AddItem(ItemType.discountCardShuffle, 1, sourceType);
                        break;
                    case (int)ItemType.discountCardClue:
                        _itemData.discountPercentageForClue = (int)float.Parse(dictItem.param);
                        _itemData.disCountPeriodTimeForClue = periodFiletime;
                        AddItem(ItemType.discountCardClue, 1, sourceType);
                        break;
                }
            }
            else
            {
                // An unknown ID changes nothing.
                Debugger.LogDError("error herer");
            }
        }

        /// <summary>
        /// Spending more than is held leaves the count at zero. For coins only, the requested count
        /// is added to the spend tally and a coin notification is sent.
        /// </summary>
        public void UseItem(ItemType item, int count)
        {
            switch (item)
            {
                case ItemType.clue:
                    Clue -= count;
                    MessageEventMgr.Instance.SendNotification("msg_clue_count_changed", null);
                    break;
                case ItemType.coin:
                    Coin -= count;

                    Singleton<EventDataMgr>.Instance.CoinSpendCount += count;

                    MessageEventMgr.Instance.SendNotification("msg_goldcoin_count_changed", null);
                    break;
                case ItemType.hint:
                    Hint -= count;
                    MessageEventMgr.Instance.SendNotification("msg_hint_count_changed", null);
                    break;
                case ItemType.shuffle:
                    Shuffle -= count;
                    MessageEventMgr.Instance.SendNotification("msg_shuffle_count_changed", null);
                    break;
                default:
                    break;
            }
        }

        public bool IsDiscountAvailableForHint()
        {
            DateTime discountTime = DateTime.FromFileTime(_itemData.disCountPeriodTimeForHint);
            // The expiry must be strictly later than now; an expiry equal to the current moment
            // counts as over.
            if (discountTime > DateTime.Now)
            {
                return true;
            }
            return false;
        }

        public int HintCostAfterDiscount()
        {
            int hintCost = DictGameConstMgr.GetHintCost();
            if (IsDiscountAvailableForHint())
            {
                // The percentage is the share of the price still paid. Decimal math avoids integer
                // truncation before the division, then Floor rounds down; e.g. cost 25 at 75 gives
                // 18.75, so 18.
                hintCost = (int)System.Math.Floor(1.0m * hintCost * _itemData.discountPercentageForHint / 100);
            }
            return hintCost;
        }
        public bool IsDiscountAvailableForShuffle()
        {
            DateTime discountTime = DateTime.FromFileTime(_itemData.disCountPeriodTimeForShuffle);
            if (discountTime > DateTime.Now)
            {
                return true;
            }
            return false;
        }
        public int ShuffleCostAfterDiscount()
        {
            int shuffleCost = DictGameConstMgr.GetShuffleCost();
            if (IsDiscountAvailableForShuffle())
            {
                // Same rounding as hints: cost 10 at 55 gives 5.5, so 5.
                shuffleCost = (int)System.Math.Floor(1.0m * shuffleCost * _itemData.discountPercentageForShuffle / 100);
            }
            return shuffleCost;
        }

        public bool IsDiscountAvailableForClue()
        {
            DateTime discountTime = DateTime.FromFileTime(_itemData.disCountPeriodTimeForClue);
            if (discountTime > DateTime.Now)
            {
                return true;
            }
            return false;
        }
        public int ClueCostAfterDiscount()
        {
            int clueCost = DictGameConstMgr.GetClueCost();
            if (IsDiscountAvailableForClue())
            {
                // A percentage of 100 leaves the price unchanged, and 0 makes the clue free while
                // the discount lasts.
                clueCost = (int)System.Math.Floor(1.0m * clueCost * _itemData.discountPercentageForClue / 100);
            }
            return clueCost;
        }
    }
