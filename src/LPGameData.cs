using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSON;

// Memory store for game data dictionaries
public class LPGameData : MonoBehaviour
{
    private static LPGameData _instance = null;
    public static LPGameData instance
    {
        get { return _instance; }
    }
    
    // Goods information
    private Dictionary<int, GoodsData> _dictGoodsData = new Dictionary<int, GoodsData>();
    
    // Minimon Sale Information in the Portrait Page
    public MinimonSaleMaster _minimonSaleMaster = new MinimonSaleMaster();
    public Dictionary<int, HeartGoodsData> _dictHeartData = new Dictionary<int, HeartGoodsData>();
    private Dictionary<string, EventPlan> _dictEventPlan = new Dictionary<string, EventPlan>();
    
    public Dictionary<string, LPUser> _dicFriendsInfo = new Dictionary<string, LPUser>();
    public Dictionary<string, LPUser> _dicIslandUserInfo = new Dictionary<string, LPUser>();
    public Dictionary<string, LPUser> _dicVirtualUserInfo = new Dictionary<string, LPUser>();
    public List<string> _lstGameFriends = new List<string>();
    public List<string> _lstInviteFriends = new List<string>();
    
    public List<uint> _lstRoulette = new List<uint>();

    public Dictionary<int, MinimonInfo> _dicMinimonInfo = new Dictionary<int, MinimonInfo>();
    public Dictionary<int, RewardInfo> _dicRewardInfo = new Dictionary<int, RewardInfo>();
    public Dictionary<int, RivalInfo> _dicRivalInfo = new Dictionary<int, RivalInfo>();
    public Dictionary<int, ItemInfo> _dicItemInfo = new Dictionary<int, ItemInfo>();
    public Dictionary<int, RubyInfo> _dicRubyInfo = new Dictionary<int, RubyInfo>();
    public Dictionary<int, GachaInfo> _dicGachaInfo = new Dictionary<int, GachaInfo>();
    public Dictionary<int, EvolutionInfo> _dicEvolutionInfo = new Dictionary<int, EvolutionInfo>();
    public Dictionary<int, IngredientInfo> _dicIngredientInfo = new Dictionary<int, IngredientInfo>();
    public Dictionary<int, EvolutionCostInfo> _dicEvolutionCostInfo = new Dictionary<int, EvolutionCostInfo>();
    public Dictionary<int, CollectionInfo> _dicCollectionInfo = new Dictionary<int, CollectionInfo>();
    public Dictionary<uint, FRIENDS_LEVEL_PLAYINFO> _dicLevelPlayInfo = new Dictionary<uint, FRIENDS_LEVEL_PLAYINFO>();
    public Dictionary<uint, LEVEL_CLEAR_REWARD_INFO> _dicLevelRewardInfo = new Dictionary<uint, LEVEL_CLEAR_REWARD_INFO>();

    public Dictionary<int, CollectEventTypeInfo> _dicCollectEventTypeInfo = new Dictionary<int, CollectEventTypeInfo>();
        
    public Dictionary<ushort, USER_ITEM> _dicInventory = new Dictionary<ushort, USER_ITEM>();
    public Dictionary<int, List<int>> _dicTreasureBoxInfo = new Dictionary<int, List<int>>();
    public Dictionary<int, IslandInfo> _dictIslandInfo = new Dictionary<int, IslandInfo>();
    
    public Dictionary<int, string> _dicSkillType = new Dictionary<int, string>();
    public Dictionary<int, string> _dicSkillProduct = new Dictionary<int, string>();
    public Dictionary<int, string> _dicSkillEquipment = new Dictionary<int, string>();
    public Dictionary<int, string> _dicSkillDestruction = new Dictionary<int, string>();
    public Dictionary<int, string> _dicSkillBlock = new Dictionary<int, string>();
    public Dictionary<int, string> _dicSkillFixture = new Dictionary<int, string>();            
    private Dictionary<long, SkillInfo> _dicSkillInfo = new Dictionary<long, SkillInfo>();
    
    void Awake()
    {
        // Dont destroy
        DontDestroyOnLoad(this);
        
        _instance = this;

#if !UNITY_EDITOR
        // Turn off multi touchings
        Input.multiTouchEnabled = false;
#endif
    }
    
    // Check update time for treasure
    private double _lastUpdateTimeForIsland = 0;
    private const double TREASURE_UPDATE_PERIOD = 30000.0;
    // Invalid item ID constant
    public const int INVALID_ITEM_ID = 0;
    
    // for competition    
    
    public double competitionStartStamp = 0d; //competition start time stamp
    public double competitionEndStamp = 0d;   //competition end time stamp 
    public void InitGoodsData(RES_GameDataSync msg)
    {
        _dictGoodsData.Clear();
        foreach (ItemGoodsData item in msg.itemGoodsDatas)
        {
            if (!_dictGoodsData.ContainsKey(item.id))
            {
                _dictGoodsData[item.id] = new GoodsData(item);
            }
        }
    }
    
    public void UpdateGoodsEvent(RES_V160_EventStatus msg)
    {
        foreach (int id in _dictGoodsData.Keys)
        {
            var itemType = _dictGoodsData[id].itemType;
            Logger.Log("RES_V160_EventStatus itemType = " + itemType);
            _dictGoodsData[id].isEnableDiscountEvent = msg.onSaleEventItemIds.Contains(itemType);
            _dictGoodsData[id].isEnableBonusEvent = msg.onBonusEventItemIds.Contains(itemType);
            
            Logger.Log("isEnableDiscountEvent = " + _dictGoodsData[id].isEnableDiscountEvent);
            Logger.Log("isEnableBonusEvent = " + _dictGoodsData[id].isEnableBonusEvent);
        }
    }
    
    public void AdjustGoodsEventByItemType(int ItemType, int itemCount, Action sale, Action bonus, Action normal)
    {
        var count = 0;
        var isDiscount = false;
        var isBonus = false;
        foreach (int id in _dictGoodsData.Keys)
        {
            if (_dictGoodsData[id].itemType != ItemType)
            {
                continue;
            }
            
            isDiscount = _dictGoodsData[id].isEnableDiscountEvent ? true : isDiscount;
            isBonus = _dictGoodsData[id].isEnableBonusEvent ? true : isBonus;
            
            if (++count >= itemCount)
            {
                break;
            }
        }
        
        Logger.Log("ItemType = " + ((global::ItemType)ItemType) + ", isEnableDiscountEvent = " + isDiscount + ", isEnableBonusEvent = " + isBonus);
        
        if (isDiscount && sale != null)
        {
            sale.Invoke();
        }
        else if (isBonus && bonus != null)
        {
            bonus.Invoke();
        }
        else if (normal != null)
        {
            normal.Invoke();
        }
    }
    
    // MinimonSale
    public class MinimonSaleMaster
    {
        // DIscount
        public int rubyPackageDiscount;
        public double rubyPackageDiscountStart;
        public double rubyPackageDiscountEnd;
        
        public int rubySingleDiscount;
        public double rubySingleDiscountStart;
        public double rubySingleDiscountEnd;
        
        public int coinDiscount;
        public double coinDiscountStart;
        public double coinDiscountEnd;
        
        // Chanceup
        public bool rubyPackageChanceup;
        public double rubyPackageChanceupStart;
        public double rubyPackageChanceupEnd;
        public List<int> rubyPackageChanceupList = new List<int>();

        public bool rubySingleChanceup;
        public double rubySingleChanceupStart;
        public double rubySingleChanceupEnd;
        public List<int> rubySingleChanceupList = new List<int>();

        public bool coinChanceup;
        public double coinChanceupStart;
        public double coinChanceupEnd;
        public List<int> coinChanceupList = new List<int>();

        // Double
        public bool rubyPackageDoubleFlag;
        public double rubyPackageDoubleStart;
        public double rubyPackageDoubleEnd;
        
        public bool rubySingleDoubleFlag;
        public double rubySingleDoubleStart;
        public double rubySingleDoubleEnd;
        
        public bool coinDoubleFlag;
        public double coinDoubleStart;
        public double coinDoubleEnd;
        
        public bool isDouble
        {
            get
            {
                return (
                        rubyPackageDoubleFlag ||
                        rubySingleDoubleFlag ||
                        coinDoubleFlag
                        );
            }
        }
        
        public bool isDiscounted
        {
            get
            {
                var cur = LPCommon.instance.curTime;
                return (
                        cur >= rubyPackageDiscountStart && cur < rubyPackageDiscountEnd ||
                        cur >= rubySingleDiscountStart && cur < rubySingleDiscountEnd ||
                        cur >= coinDiscountStart && cur < coinDiscountEnd
                        );
            }
        }
        
        public bool isChanceup
        {
            get
            {
                return (
                        rubyPackageChanceup ||
                        rubySingleChanceup ||
                        coinChanceup
                        );
            }
        }
        
        public void Initialize()
        {
            // Discount
            rubyPackageDiscount = 0;
            rubyPackageDiscountStart = 0.0;
            rubyPackageDiscountEnd = 0.0;
            
            rubySingleDiscount = 0;
            rubySingleDiscountStart = 0.0;
            rubySingleDiscountEnd = 0.0;
            
            coinDiscount = 0;
            coinDiscountStart = 0.0;
            coinDiscountEnd = 0.0;
            
            // Chanceup
            rubyPackageChanceup = false;
            rubyPackageChanceupStart = 0.0;
            rubyPackageChanceupEnd = 0.0;
            rubyPackageChanceupList.Clear();
            
            rubySingleChanceup = false;
            rubySingleChanceupStart = 0.0;
            rubySingleChanceupEnd = 0.0;
            rubySingleChanceupList.Clear();
            
            coinChanceup = false;
            coinChanceupStart = 0.0;
            coinChanceupEnd = 0.0;
            coinChanceupList.Clear();
            
            // Double
            rubyPackageDoubleFlag = false;
            rubyPackageDoubleStart = 0.0;
            rubyPackageDoubleEnd = 0.0;
            
            rubySingleDoubleFlag = false;
            rubySingleDoubleStart = 0.0;
            rubySingleDoubleEnd = 0.0;
            
            coinDoubleFlag = false;
            coinDoubleStart = 0.0;
            coinDoubleEnd = 0.0;
        }
        
        public void Set(string data)
        {
            Logger.Log("data : " + data);
            
            Initialize();
            
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)Json.Deserialize(data);
            if (dict.ContainsKey("discount"))
            {
                Dictionary<string, System.Object> discount = (Dictionary<string, System.Object>)dict["discount"];
                if (discount.ContainsKey("1")) // coin
                {
                    Dictionary<string, System.Object> itemData = (Dictionary<string, System.Object>)discount["1"];
                    if (itemData.ContainsKey("time_begin"))
                    {
                        this.coinDiscountStart = Convert.ToInt64((string)itemData["time_begin"]);
                    }
                    if (itemData.ContainsKey("time_end"))
                    {
                        this.coinDiscountEnd = Convert.ToInt64((string)itemData["time_end"]);
                    }
                    if (itemData.ContainsKey("amount"))
                    {
                        this.coinDiscount = Convert.ToInt32(itemData["amount"]);
                    }
                }

                if (discount.ContainsKey("2")) // rubySingle
                {
                    Dictionary<string, System.Object> itemData = (Dictionary<string, System.Object>)discount["2"];
                    if (itemData.ContainsKey("time_begin"))
                    {
                        this.rubySingleDiscountStart = Convert.ToInt64((string)itemData["time_begin"]);
                    }
                    if (itemData.ContainsKey("time_end"))
                    {
                        this.rubySingleDiscountEnd = Convert.ToInt64((string)itemData["time_end"]);
                    }
                    if (itemData.ContainsKey("amount"))
                    {
                        this.rubySingleDiscount = Convert.ToInt32(itemData["amount"]);
                    }
                }

                if (discount.ContainsKey("3")) // rubyPackage
                {
                    Dictionary<string, System.Object> itemData = (Dictionary<string, System.Object>)discount["3"];
                    if (itemData.ContainsKey("time_begin"))
                    {
                        this.rubyPackageDiscountStart = Convert.ToInt64((string)itemData["time_begin"]);
                    }
                    if (itemData.ContainsKey("time_end"))
                    {
                        this.rubyPackageDiscountEnd = Convert.ToInt64((string)itemData["time_end"]);
                    }
                    if (itemData.ContainsKey("amount"))
                    {
                        this.rubyPackageDiscount = Convert.ToInt32(itemData["amount"]);
                    }
                }
            }
            
            if (dict.ContainsKey("chance_up"))
            {
                Dictionary<string, System.Object> chanceUp = (Dictionary<string, System.Object>)dict["chance_up"];
                if (chanceUp.ContainsKey("1")) // coin
                {
                    Dictionary<string, System.Object> itemData =   (Dictionary<string, System.Object>)chanceUp["1"];
                    if (itemData.ContainsKey("flag_main"))
                    {
                        this.coinChanceup = (bool)itemData["flag_main"];
                    }
                    if (itemData.ContainsKey("time_begin"))
                    {
                        this.coinChanceupStart = Convert.ToInt64((string)itemData["time_begin"]);
                    }
                    if (itemData.ContainsKey("time_end"))
                    {
                        this.coinChanceupEnd = Convert.ToInt64((string)itemData["time_end"]);
                    }
                    if (itemData.ContainsKey("flag_minimon"))
                    {
                        List<System.Object> minimons = (List<System.Object>)itemData["flag_minimon"];
                        this.coinChanceupList.Clear();
                        if (minimons.Count > 0)
                        {
                            foreach (System.Object minimon in minimons)
                            {
                                this.coinChanceupList.Add(Convert.ToInt32(minimon));
                            }
                        }
                    }
                }
                
                if (chanceUp.ContainsKey("2")) // rubySingle
                {
                    Dictionary<string, System.Object> itemData =  (Dictionary<string, System.Object>)chanceUp["2"];
                    if (itemData.ContainsKey("flag_main"))
                    {
                        this.rubySingleChanceup = (bool)itemData["flag_main"];
                    }
                    if (itemData.ContainsKey("time_begin"))
                    {
                        this.rubySingleChanceupStart = Convert.ToInt64((string)itemData["time_begin"]);
                    }
                    if (itemData.ContainsKey("time_end"))
                    {
                        this.rubySingleChanceupEnd = Convert.ToInt64((string)itemData["time_end"]);
                    }
                    if (itemData.ContainsKey("flag_minimon"))
                    {
                        List<System.Object> minimons = (List<System.Object>)itemData["flag_minimon"];
                        this.rubySingleChanceupList.Clear();
                        if (minimons.Count > 0)
                        {
                            foreach (System.Object minimon in minimons)
                            {
                                this.rubySingleChanceupList.Add(Convert.ToInt32(minimon));
                            }
                        }
                    }
                }
                
                if (chanceUp.ContainsKey("3")) // rubyPackage
                {
                    Dictionary<string, System.Object> itemData = (Dictionary<string, System.Object>)chanceUp["3"];
                    if (itemData.ContainsKey("flag_main"))
                    {
                        this.rubyPackageChanceup = (bool)itemData["flag_main"];
                    }
                    if (itemData.ContainsKey("time_begin"))
                    {
                        this.rubyPackageChanceupStart = Convert.ToInt64((string)itemData["time_begin"]);
                    }
                    if (itemData.ContainsKey("time_end"))
                    {
                        this.rubyPackageChanceupEnd = Convert.ToInt64((string)itemData["time_end"]);
                    }
                    if (itemData.ContainsKey("flag_minimon"))
                    {
                        List<System.Object> minimons = (List<System.Object>)itemData["flag_minimon"];
                        this.rubyPackageChanceupList.Clear();
                        if (minimons.Count > 0)
                        {
                            foreach (System.Object minimon in minimons)
                            {
                                this.rubyPackageChanceupList.Add(Convert.ToInt32(minimon));
                            }
                        }
                    }
                }
            }
            
            if (dict.ContainsKey("double"))
            {
                Dictionary<string, System.Object> chanceUp = (Dictionary<string, System.Object>)dict["double"];
                if (chanceUp.ContainsKey("1")) // coin
                {
                    Dictionary<string, System.Object> itemData = (Dictionary<string, System.Object>)chanceUp["1"];
                    if (itemData.ContainsKey("time_begin")) {
                        this.coinDoubleStart = Convert.ToInt64((string)itemData["time_begin"]);
                    }
                    if (itemData.ContainsKey("time_end")) {
                        this.coinDoubleEnd = Convert.ToInt64((string)itemData["time_end"]);
                    }
                    if (itemData.ContainsKey("flag_avail")) {
                        this.coinDoubleFlag = (bool)itemData["flag_avail"];
                    }
                }

                if (chanceUp.ContainsKey("2")) // rubySingle
                {
                    Dictionary<string, System.Object> itemData = (Dictionary<string, System.Object>)chanceUp["2"];
                    if (itemData.ContainsKey("time_begin"))
                    {
                        this.rubySingleDoubleStart = Convert.ToInt64((string)itemData["time_begin"]);
                    }
                    if (itemData.ContainsKey("time_end"))
                    {
                        this.rubySingleDoubleEnd = Convert.ToInt64((string)itemData["time_end"]);
                    }
                    if (itemData.ContainsKey("flag_avail"))
                    {
                        this.rubySingleDoubleFlag = (bool)itemData["flag_avail"];
                    }
                }

                if (chanceUp.ContainsKey("3")) // rubyPackage
                {
                    Dictionary<string, System.Object> itemData =  (Dictionary<string, System.Object>)chanceUp["3"];
                    if (itemData.ContainsKey("time_begin"))
                    {
                        this.rubyPackageDoubleStart = Convert.ToInt64((string)itemData["time_begin"]);
                    }
                    if (itemData.ContainsKey("time_end"))
                    {
                        this.rubyPackageDoubleEnd = Convert.ToInt64((string)itemData["time_end"]);
                    }
                    if (itemData.ContainsKey("flag_avail"))
                    {
                        this.rubyPackageDoubleFlag = (bool)itemData["flag_avail"];
                    }
                }
            }
            
            // Log
            Logger.Log("rubyPackageDiscount : " + this.rubyPackageDiscount);
            Logger.Log("rubyPackageDiscountStart : " + this.rubyPackageDiscountStart);
            Logger.Log("rubyPackageDiscountEnd : " + this.rubyPackageDiscountEnd);

            Logger.Log("rubySingleDiscount : " + this.rubySingleDiscount);
            Logger.Log("rubySingleDiscountStart : " + this.rubySingleDiscountStart);
            Logger.Log("rubySingleDiscountEnd : " + this.rubySingleDiscountEnd);

            Logger.Log("coinDiscount : " + this.coinDiscount);
            Logger.Log("coinDiscountStart : " + this.coinDiscountStart);
            Logger.Log("coinDiscountEnd : " + this.coinDiscountEnd);
            
            Logger.Log("rubyPackageChanceup : " + this.rubyPackageChanceup);
            Logger.Log("rubyPackageChanceupStart : " + this.rubyPackageChanceupStart);
            Logger.Log("rubyPackageChanceupEnd : " + this.rubyPackageChanceupEnd);
            foreach (int index in rubyPackageChanceupList)
            {
                Logger.Log("rubyPackageChanceupList : " + index);
            }
            Logger.Log("rubySingleChanceup : " + this.rubySingleChanceup);
            Logger.Log("rubySingleChanceupStart : " + this.rubySingleChanceupStart);
            Logger.Log("rubySingleChanceupEnd : " + this.rubySingleChanceupEnd);
            foreach (int index in rubySingleChanceupList)
            {
                Logger.Log("rubySingleChanceupList : " + index);
            }
            
            Logger.Log("coinChanceup : " + this.coinChanceup);
            Logger.Log("coinChanceupStart : " + this.coinChanceupStart);
            Logger.Log("coinChanceupEnd : " + this.coinChanceupEnd);
            foreach (int index in coinChanceupList)
            {
                Logger.Log("coinChanceupList : " + index);
            }
            
            Logger.Log("rubyPackageDoubleStart : " + this.rubyPackageDoubleStart);
            Logger.Log("rubyPackageDoubleEnd : " + this.rubyPackageDoubleEnd);

            Logger.Log("rubySingleDoubleStart : " + this.rubySingleDoubleStart);
            Logger.Log("rubySingleDoubleEnd : " + this.rubySingleDoubleEnd);
            
            Logger.Log("coinDoubleStart : " + this.coinDoubleStart);
            Logger.Log("coinDoubleEnd : " + this.coinDoubleEnd);
        }
    }
    
    public void UpdateMinimonSaleMaster(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            Logger.LogError("UpdateMinimonSaleMaster : Failed");
            return;
        }
        
        Logger.Log("UpdateMinimonSaleMaster : " + data);
        
        _minimonSaleMaster.Set(data);
        
        UpdateMinimonSaleInfo();
    }
    
    public void UpdateMinimonSaleInfo()
    {
        if (LobbyUIControl.instance == null)
        {
            return;
        }
        
        var cur = LPCommon.instance.curTime;
        if (_minimonSaleMaster.isDouble)
        {
            LobbyUIControl.instance.minimonSaleInfo = LobbyUIControl.MinimonSaleInfo.Double;
        }
        else if (_minimonSaleMaster.isDiscounted)
        {
            LobbyUIControl.instance.minimonSaleInfo = LobbyUIControl.MinimonSaleInfo.Sale;
        }
        else if (_minimonSaleMaster.isChanceup)
        {
            LobbyUIControl.instance.minimonSaleInfo = LobbyUIControl.MinimonSaleInfo.Chanceup;
        }
        else
        {
            LobbyUIControl.instance.minimonSaleInfo = LobbyUIControl.MinimonSaleInfo.None;
        }
    }
    
    public bool isMinimonChanceup(int index)
    {
        if (_minimonSaleMaster == null)
        {
            return false;
        }
        
        // Coin
        if (_minimonSaleMaster.coinChanceupList != null && _minimonSaleMaster.coinChanceupList.Contains(index))
        {
            return true;
        }
        
        // Ruby Single
        if (_minimonSaleMaster.rubySingleChanceupList != null && _minimonSaleMaster.rubySingleChanceupList.Contains(index))
        {
            return true;
        }
        
        // Ruby Package
        if (_minimonSaleMaster.rubyPackageChanceupList != null && _minimonSaleMaster.rubyPackageChanceupList.Contains(index))
        {
            return true;
        }
        
        return false;
    }
    
    public void InitHeartsData(RES_GameDataSync msg)
    {
        _dictHeartData.Clear();
        Logger.Log("RES_GameDataSync count = " + msg.heartGoodsDatas);
        foreach (HeartGoodsData item in msg.heartGoodsDatas)
        {
            Logger.Log("HeartGoodsData = " + item.id);
            if (!_dictHeartData.ContainsKey(item.id))
            {
                _dictHeartData[item.id] = item;
            }
        }
    }
    
    public class EventPlan
    {
        private int _eventType;
        private double _startStamp;
        private double _playableStamp;
        private double _endStamp;
        
        public EventPlan(string strState)
        {
            SetEventPeriod(strState);
        }
        
        public int eventType
        {
            get
            {
                return _eventType;
            }
        }
        
        public double startStamp
        {
            get
            {
                return _startStamp;
            }
        }
        
        public double playableStamp
        {
            get
            {
                return _playableStamp;
            }
        }
        
        public double endStamp
        {
            get
            {
                return _endStamp;
            }
        }

        public void SetEventPeriod(string strState)
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)MiniJSON.Json.Deserialize(strState);
            
            System.Object obj = null;
            if (dict.TryGetValue("event_type", out obj))
            {
                _eventType = Convert.ToInt32(obj);
            }
            if (dict.TryGetValue("begin", out obj))
            {
                _startStamp = (double)(long)obj;
            }
            if (dict.TryGetValue("playable_date", out obj))
            {
                _playableStamp = (double)(long)obj;
            }
            if (dict.TryGetValue("end", out obj))
            {
                _endStamp = (double)(long)obj;
            }
        }
        
        public bool isEventPlayable
        {
            get
            {
                return LPCommon.instance != null ? LPCommon.instance.curTime > _startStamp && LPCommon.instance.curTime < _playableStamp : false;
            }
        }

        public bool isEventOngoing
        {
            get
            {
                return LPCommon.instance != null ? LPCommon.instance.curTime > _startStamp && LPCommon.instance.curTime < _endStamp : false;
            }
        }
    }
    
    public void InitEventPlan()
    {
        _dictEventPlan.Clear();
    }
    
    public void AddEventPlan(string key, string strState)
    {
        if (_dictEventPlan.ContainsKey(key))
        {
            _dictEventPlan[key].SetEventPeriod(strState);
        }
        else
        {
            EventPlan ep = new EventPlan(strState);
            _dictEventPlan[key] = ep;
        }
    }
    
    public EventPlan GetEventPlan(string key)
    {
        return _dictEventPlan.ContainsKey(key) ? _dictEventPlan[key] : null;
    }
    
    public EventPlan GetEventPlan(int type)
    {
        foreach (string key in _dictEventPlan.Keys)
        {
            if (_dictEventPlan[key].eventType == type)
            {
                return _dictEventPlan[key];
            }
        }
        
        return null;
    }

    public bool isEventPlayable(string key)
    {
        if (_dictEventPlan.ContainsKey(key))
        {
            return _dictEventPlan[key].isEventPlayable;
        }
        else
        {
            return false;
        }
    }

    public bool isEventPlayable(int type)
    {
        var evp = GetEventPlan(type);
        if (evp != null)
        {
            return evp.isEventPlayable;
        }
        else
        {
            return false;
        }
    }
    
    public bool isEventOngoing(string key)
    {
        if (_dictEventPlan.ContainsKey(key))
        {
            return _dictEventPlan[key].isEventOngoing;
        }
        else
        {
            return false;
        }
    }
    
    public bool isEventOngoing(int type)
    {
        var evp = GetEventPlan(type);
        if (evp != null)
        {
            return evp.isEventOngoing;
        }
        else
        {
            return false;
        }
    }
    
    #region Evolution
    
    // To Next Minimon ID
    public class EvolutionInfo
    {
        public int minimonID;
        public int nextMinimonID;
        public Dictionary<int, int> dictIngredient = new Dictionary<int, int>();
        
        public EvolutionInfo(int id, Dictionary<string, System.Object> _dict)
        {
            dictIngredient.Clear();
            
            minimonID = id;
            System.Object objectValue = null;
            if (_dict.TryGetValue("ingredients", out objectValue))
            {
                List<System.Object> ingredients = objectValue as List<System.Object>;
                
                foreach (System.Object item in ingredients)
                {
                    Dictionary<string, System.Object> ingredient = item as Dictionary<string, System.Object>;
                    
                    int index = 0;
                    int count = 0;
                    
                    if (ingredient.TryGetValue("id", out objectValue))
                    {
                        index = Convert.ToInt32(objectValue);
                        
                        if (ingredient.TryGetValue("count", out objectValue))
                        {
                            count = Convert.ToInt32(objectValue);
                            
                            if (count > 0)
                            {
                                dictIngredient[index] = count;
                            }
                        }
                    }
                    Logger.Log(("index : " + index + ", count : " + count));
                }
            }
            
            if (_dict.TryGetValue("result", out objectValue))
            {
                nextMinimonID = Convert.ToInt32(objectValue);
            }
            else
            {
                // Blank
                nextMinimonID = 0;
            }
            
            // Log
            string str = "Evolution Minimon ID = " + minimonID.ToString() + ", nextMinimonID = " + nextMinimonID.ToString();
            foreach (int key in dictIngredient.Keys)
            {
                str = str + ", Ingredient ID = " + key + ", count = " + dictIngredient[key];
            }
            Logger.Log(str);
        }
        
        public bool HasIngredients()
        {
            foreach (int key in dictIngredient.Keys)
            {
                IngredientInfo info = LPGameData.instance.GetIngredientInfo(key);
                if (info == null || info.count < dictIngredient[key])
                {
                    return false;
                }
            }
            
            return true;
        }
    }
    
    public class IngredientInfo
    {
        public int IngredientID;
        public int grade;
        public int count;
        public string strImage;
        public string strName;
        
        public IngredientInfo(int id, Dictionary<string, System.Object> _dict)
        {
            IngredientID = id;
            count = 0;
            
            System.Object objectValue = null;
            
            if (_dict.TryGetValue("grade", out objectValue))
            {
                grade = Convert.ToInt32(objectValue);
            }
            
            if (_dict.TryGetValue("image", out objectValue))
            {
                strImage = objectValue.ToString();
            }
            
            if (_dict.TryGetValue("name", out objectValue))
            {
                strName = objectValue.ToString();
            }
            
            // Log
            Logger.Log("Evolution Ingredient ID = " + IngredientID.ToString() + ", grade = " + grade.ToString() +
                       ", strImage = " + strImage + ", strName = " + strName);
        }
    }
    
    public class EvolutionCostInfo
    {
        public int costID;
        public int ruby;
        public int coin;
        
        public EvolutionCostInfo(int grade, Dictionary<string, System.Object> _dict)
        {
            costID = grade;
            
            System.Object objectValue = null;
            if (_dict.TryGetValue("M_Coin", out objectValue))
            {
                coin = Convert.ToInt32(objectValue);
            }
            
            if (_dict.TryGetValue("M_Ruby", out objectValue))
            {
                ruby = Convert.ToInt32(objectValue);
            }
            
            // Log
            Logger.Log("Evolution Cost ID = " + costID.ToString() + ", ruby = " + ruby.ToString() + ", coin = " + coin.ToString());
        }
    }

    public int GetNextMinimon(int index)
    {
        return _dicEvolutionInfo.ContainsKey(index) ? _dicEvolutionInfo[index].nextMinimonID : 0;
    }

    public EvolutionInfo GetEvolutionInfo(int index)
    {
        return _dicEvolutionInfo.ContainsKey(index) ? _dicEvolutionInfo[index] : null;
    }

    public IngredientInfo GetIngredientInfo(int index)
    {
        return _dicIngredientInfo.ContainsKey(index) ? _dicIngredientInfo[index] : null;
    }

    public void UpdateIngredientInfo(Dictionary<uint, uint> dicIngredients)
    {
        Logger.Log("UpdateIngredientInfo");
        foreach (int key in _dicIngredientInfo.Keys)
        {
            _dicIngredientInfo[key].count = 0;
        }

        foreach (uint id in dicIngredients.Keys)
        {
            int key = (int)id;
            if (_dicIngredientInfo.ContainsKey(key))
            {
                _dicIngredientInfo[key].count = (int)dicIngredients[id];
                Logger.Log("ingredient id : " + key + ", count : " + _dicIngredientInfo[key].count);
            }
        }
    }

    public int GetMinimonCountByGrade(int grade)
    {
        int count = 0;
        foreach (int key in _dicMinimonInfo.Keys)
        {
            MinimonInfo info = _dicMinimonInfo[key];
            if (info != null && info.grade == grade)
            {
                count += info.stackCount;
            }
        }
        return count;
    }

    public int GetSuperBrownCountByGrade(int grade)
    {
        int count = 0;
        foreach (int key in _dicMinimonInfo.Keys)
        {
            MinimonInfo info = _dicMinimonInfo[key];
            if (info != null && info.isSuper > 0 && info.grade == grade)
            {
                count += info.stackCount;
            }
        }
        return count;
    }

    public void UpdateEvolutionEnable()
    {
        foreach (int key in _dicMinimonInfo.Keys)
        {
            MinimonInfo info = _dicMinimonInfo[key];
            if (info != null)
            {
                info.UpdateEvolutionInfo();
            }
        }
    }

    public EvolutionCostInfo GetEvolutionCost(int grade)
    {
        return _dicEvolutionCostInfo.ContainsKey(grade) ? _dicEvolutionCostInfo[grade] : null;
    }
    
    #endregion Evolution



    #region Island

    public class IslandRewardInfo
    {
        public int totalBoxCount;
        
        public int platinumCount;
        public int goldCount;
        public int silverCount;
        public int bronzeCount;
        public int stoneCount;
        public int woodCount;
        
        public List<Dictionary<int,int>> _lst = new List<Dictionary<int, int>>();
        
        public int firstRankBoxCount;
        public int secondRankBoxCount;
        public int thirdRankBoxCount;
        public int fourthRankBoxCount;
        public int fifthRankBoxCount;
        public int sixthRankBoxCount;
        public int seventhRankBoxCount;
        
        public IslandRewardInfo(List<System.Object> lst)
        {
            this.totalBoxCount = 0;
            
            int index = 0;
            
            this.platinumCount = 0;
            this.goldCount = 0;
            this.silverCount = 0;
            this.bronzeCount = 0;
            this.stoneCount = 0;
            this.woodCount = 0;
            
            foreach (System.Object objTable in lst)
            {
                var table = (Dictionary<string, object>)objTable;
                
                Dictionary<int, int> rankDict = new Dictionary<int, int>();
                int boxCounting = 0;
                foreach (string sReward in table.Keys)
                {
                    int reward = Convert.ToInt32(sReward);
                    int amount = Convert.ToInt32(table[sReward]);
                    
                    var rewardInfo = LPGameData.instance.GetRewardInfo((uint)reward);
                    if (rewardInfo != null)
                    {
                        var itemInfo = LPGameData.instance.GetItemInfo(rewardInfo.itemType);
                        if (itemInfo != null && itemInfo.strType == "Treasurebox")
                        {
                            switch((TreasureBoxGrade)itemInfo.param1)
                            {
                                case TreasureBoxGrade.Platinum:
                                    this.platinumCount += amount;
                                    break;
                                case TreasureBoxGrade.Gold:
                                    this.goldCount += amount;
                                    break;
                                case TreasureBoxGrade.Silver:
                                    this.silverCount += amount;
                                    break;
                                case TreasureBoxGrade.Bronze:
                                    this.bronzeCount += amount;
                                    break;
                                case TreasureBoxGrade.Stone:
                                    this.stoneCount += amount;
                                    break;
                                case TreasureBoxGrade.Wood:
                                    this.woodCount += amount;
                                    break;
                            }
                            
                            this.totalBoxCount += amount;
                            boxCounting += amount;
                        }
                    }
                    
                    rankDict[reward] = amount;
                }
                
                _lst.Add(rankDict);
                switch(index)
                {
                    case 0:
                        firstRankBoxCount = boxCounting;
                        break;
                    case 1:
                        secondRankBoxCount = boxCounting;
                        break;
                    case 2:
                        thirdRankBoxCount = boxCounting;
                        break;
                    case 3:
                        fourthRankBoxCount = boxCounting;
                        break;
                    case 4:
                        fifthRankBoxCount = boxCounting;
                        break;
                    case 5:
                        sixthRankBoxCount = boxCounting;
                        break;
                    case 6:
                        seventhRankBoxCount = boxCounting;
                        break;
                }
                
                index++;
            }
        }
    }

    public class IslandGradeInfo
    {
        public int _index;
        public int _gold;
        public int _silver;
        public int _bronze;

        public IslandGradeInfo(int index, Dictionary<string, System.Object> dict)
        {
            _index = index;
            
            System.Object obj = null;
            if (dict.TryGetValue("1", out obj)) // bronze
            {
                _bronze = Convert.ToInt32(obj);
            }
            else
            {
                _bronze = 0;
            }

            if (dict.TryGetValue("2", out obj)) // silver
            {
                _silver = Convert.ToInt32(obj);
            }
            else
            {
                _silver = 0;
            }
            
            if (dict.TryGetValue("3", out obj)) // gold
            {
                _gold = Convert.ToInt32(obj);
            }
            else
            {
                _gold = 0;
            }
        }
    }

    public class IslandLevelInfo
    {
        public List<IslandGradeInfo> _lst = new List<IslandGradeInfo>();

        public IslandLevelInfo(Dictionary<string, System.Object> dict)
        {
            foreach (string key in dict.Keys)
            {
                int index = Convert.ToInt32(key);
                
                IslandGradeInfo info = new IslandGradeInfo(index, (Dictionary<string, System.Object>)dict[key]);
                _lst.Add(info);
            }
            
            _lst.Sort(CompareFunc);
        }

        public int CompareFunc(IslandGradeInfo a, IslandGradeInfo b)
        {
            if (a != b && a != null && b != null)
            {
                if (a._index < b._index)
                    return -1;
                if (a._index > b._index)
                    return 1;
                return 0;
            }
            return 0;
        }

        public IslandGradeInfo GetGradeInfo(int index)
        {
            return (index >= 0 && index < _lst.Count) ? (_lst[index]) : null;
        }
        
        public double firstLevel
        {
            get
            {
                return _lst != null && _lst.Count > 0 ? _lst[0]._index : -1;
            }
        }
        
        public double lastLevel
        {
            get
            {
                return _lst != null && _lst.Count == 3 ? _lst[2]._index : -1;
            }
        }
    }
    
    public class IslandSimpleInfo
    {
        public Int64 islandId;
        public string ownersMid;
        public string virtualMid;
        public uint islandTypeId;
        public UInt64 expireTimeStamp;
        public uint currentMemberCount;
        public int gatherPoint;
        public List<string> lstFriends = new List<string>(); // Friends of invited on this island
        
        public IslandSimpleInfo(XDRTreasureIslandSimpleInfo info)
        {
            islandId = info.islandId;
            ownersMid = info.ownersMid;
            virtualMid = info.virtualMid;
            islandTypeId = info.islandTypeId;
            expireTimeStamp = info.expireTimeStamp;
            currentMemberCount = info.currentMemberCount;
            gatherPoint = info.gatherPoint;
        }
        
        public void UpdateFriendsOnIsland(Dictionary<string, long> friends)
        {
            lstFriends.Clear();
            foreach (string mid in friends.Keys)
            {
                if (!lstFriends.Contains(mid) && friends[mid] == islandId)
                {
                    Logger.Log(string.Format("{0} : {1}", mid, islandId));
                    lstFriends.Add(mid);
                }
            }
        }
    }
    
    public class IslandInfo
    {
        public string _strName;
        public double _goal;
        public double _totalTime;
        public double _totalCoin;

        public int _islandType;
        public int _requiredShip;

        public IslandLevelInfo _levelinfo;
        public IslandRewardInfo _rewardInfo;
        public List<string> _lstFriendsOnIsland = new List<string>(); // Friends on island
        public List<IslandSimpleInfo> _listSimpleInfo = new List<IslandSimpleInfo>();

        public IslandInfo(int type, Dictionary<string, System.Object> dict)
        {
            _islandType = type;
            
            System.Object obj = null;
            if (dict.TryGetValue("name", out obj))
            {
                _strName = obj.ToString();
            }
            else
            {
                _strName = string.Empty;
            }

            if (dict.TryGetValue("goal_point", out obj))
            {
                _goal = Convert.ToInt64(obj);
            }
            else
            {
                _goal = 0;
            }
            
            if (dict.TryGetValue("live_minutes", out obj))
            {
                _totalTime = Convert.ToInt64(obj) * 60 * 1000;
            }
            else
            {
                _totalTime = 0;
            }
            
            if (dict.TryGetValue("need_treasure_coin", out obj))
            {
                _requiredShip = Convert.ToInt32(obj);
            }
            else
            {
                _requiredShip = 0;
            }
            
            if (dict.TryGetValue("reward_friend_coin", out obj))
            {
                _totalCoin = Convert.ToInt64(obj);
            }
            else
            {
                _totalCoin = 0;
            }
            
            if (dict.TryGetValue("maps", out obj))
            {
                _levelinfo = new IslandLevelInfo((Dictionary<string, System.Object>)obj);
            }
            else
            {
                _levelinfo = null;
            }
            
            if (dict.TryGetValue("ranking_rewards", out obj))
            {
                _rewardInfo = new IslandRewardInfo((List<System.Object>)obj);
            }
            else
            {
                _rewardInfo = null;
            }
        }
        
        public bool hasIslandId(double islandId)
        {
            foreach (IslandSimpleInfo item in _listSimpleInfo)
            {
                if (islandId == item.islandId)
                    return true;
            }
            return false;
        }
        
        public int totalBoxCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.totalBoxCount : 0;
            }
        }
        
        public int platinumCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.platinumCount : 0;
            }
        }
        
        public int goldCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.goldCount : 0;
            }
        }
        
        public int silverCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.silverCount : 0;
            }
        }
        
        public int bronzeCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.bronzeCount : 0;
            }
        }
        
        public int stoneCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.stoneCount : 0;
            }
        }
        
        public int woodCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.woodCount : 0;
            }
        }
        
        public int firstRankBoxCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.firstRankBoxCount : 0;
            }
        }
        
        public int secondRankBoxCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.secondRankBoxCount : 0;
            }
        }

        public int thirdRankBoxCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.thirdRankBoxCount : 0;
            }
        }
        
        public int fourthRankBoxCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.fourthRankBoxCount : 0;
            }
        }
        
        public int fifthRankBoxCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.fifthRankBoxCount : 0;
            }
        }
        
        public int sixthRankBoxCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.sixthRankBoxCount : 0;
            }
        }
        
        public int seventhRankBoxCount
        {
            get
            {
                return _rewardInfo != null ? _rewardInfo.seventhRankBoxCount : 0;
            }
        }
        
        public IslandGradeInfo GetGradeInfo(int index)
        {
            return (_levelinfo != null) ? _levelinfo.GetGradeInfo(index) : null;
        }
        
        public double firstLevel
        {
            get
            {
                return _levelinfo != null ? _levelinfo.firstLevel : -1;
            }
        }
        
        public double lastLevel
        {
            get
            {
                return _levelinfo != null ? _levelinfo.lastLevel : -1;
            }
        }
        
        public void SetFriendsOnIsland(Dictionary<string, long> friendsOnIsland)
        {
            Logger.Log("SetFriendsOnIsland");
            _lstFriendsOnIsland.Clear();
            
            Logger.Log(string.Format("_listSimpleInfo.Count = {0}", _listSimpleInfo.Count));
            foreach (string mid in friendsOnIsland.Keys)
            {
                if (!_lstFriendsOnIsland.Contains(mid) && friendsOnIsland[mid] == _islandType)
                {
                    _lstFriendsOnIsland.Add(mid);
                }
            }
        }
        
        public List<string> GetFriendsOnIsland(long islandId)
        {
            foreach (IslandSimpleInfo info in _listSimpleInfo)
            {
                if (info.islandId == islandId)
                {
                    return info.lstFriends;
                }
            }
            return null;
        }
        
        public List<string> GetFriendsOnIsland()
        {
            return this._lstFriendsOnIsland;
        }
        
        public void SetSimpleInfo(RES_TreasureIslandList msg)
        {
            Logger.Log("SetSimpleInfo : listCount = " + msg.islandInfos.Count);
            foreach (XDRTreasureIslandSimpleInfo item in msg.islandInfos)
            {
                if (_islandType != item.islandTypeId)
                {
                    Logger.Log("IslandType is different! islandType " + _islandType + ", islandTypeId : " + item.islandTypeId);
                    return;
                }
            }
            
            _listSimpleInfo.Clear();
            _lstFriendsOnIsland.Clear();
            
            foreach (XDRTreasureIslandSimpleInfo item in msg.islandInfos)
            {
                if (_islandType == item.islandTypeId)
                {
                    IslandSimpleInfo info = new IslandSimpleInfo(item);
                    _listSimpleInfo.Add(info);
                }
            }
            
            foreach (IslandSimpleInfo info in _listSimpleInfo)
            {
                info.UpdateFriendsOnIsland(msg.friendsOnIsland);
                
                _lstFriendsOnIsland.AddRange(info.lstFriends);
            }
        }
    }

    // Level number shown to the user for each game mode
    public double GetDisplayLevel(double level)
    {
        GameMode mode = LPCommon.instance.GetGameModeByLevel(level);
        double displayLevel = 0;
        switch (mode)
        {
            case GameMode.Normal:
                displayLevel = level;
                break;
            case GameMode.Event:
                displayLevel = level - LPCommon.EVENT_MIN_LEVEL + 1;
                break;
            case GameMode.Treasure:
                foreach (int key in _dictIslandInfo.Keys)
                {
                    IslandInfo info = _dictIslandInfo[key];
                    if (info.firstLevel <= level && info.lastLevel >= level)
                    {
                        displayLevel = (int)(level - info.firstLevel + 1);
                        break;
                    }
                }
                break;
            default:
                displayLevel = level;
                break;
        }
        return displayLevel;
    }

    public double GetTreasureGoal(double level)
    {
        foreach (int key in _dictIslandInfo.Keys)
        {
            IslandInfo info = _dictIslandInfo[key];
            if (info.firstLevel <= level && info.lastLevel >= level)
            {
                return info._goal;
            }
        }
        return 0;
    }

    public string GetUserMid(IslandSimpleInfo info)
    {
        if (LPCommon.instance.isMIDMine(info.ownersMid) || _dicFriendsInfo.ContainsKey(info.ownersMid))
        {
            return info.ownersMid;
        }
        if (string.IsNullOrEmpty(info.virtualMid))
        {
            return info.ownersMid;
        }
        return info.virtualMid;
    }

    public string GetUserMid(XDRTreasureIslandRankInfo info)
    {
        if (LPCommon.instance.isMIDMine(info.mid) || _dicFriendsInfo.ContainsKey(info.mid))
        {
            return info.mid;
        }
        if (string.IsNullOrEmpty(info.virtualMid))
        {
            return info.mid;
        }
        return info.virtualMid;
    }

    public LPUser GetUser(string mid)
    {
        if (string.IsNullOrEmpty(mid))
        {
            return null;
        }
        if (LPCommon.instance.isMIDMine(mid))
        {
            return LPCommon.instance.user._profile;
        }
        if (_dicFriendsInfo.ContainsKey(mid))
        {
            return _dicFriendsInfo[mid];
        }
        if (_dicIslandUserInfo.ContainsKey(mid))
        {
            return _dicIslandUserInfo[mid];
        }
        if (_dicVirtualUserInfo.ContainsKey(mid))
        {
            return _dicVirtualUserInfo[mid];
        }
        return null;
    }

    public LPUser GetUser(IslandSimpleInfo info)
    {
        string mid = GetUserMid(info);
        return GetUser(mid);
    }

    public LPUser GetUser(XDRTreasureIslandRankInfo info)
    {
        string mid = GetUserMid(info);
        return GetUser(mid);
    }

    public List<string> GetUserMidList(IslandInfo info)
    {
        List<string> lst = new List<string>();
        foreach (IslandSimpleInfo item in info._listSimpleInfo)
        {
            lst.Add(GetUserMid(item));
        }
        return lst;
    }

    public void UpdateIslandUserInfo(List<string> lstMid, Action<bool> next)
    {
        if (lstMid.Count > 0)
        {
            string requestKey = LineSDKController.instance.RequestUserProfile(lstMid);
            LineSDKController.instance.AddServiceAction(requestKey, next);
        }
        else if (next != null)
        {
            next.Invoke(true);
        }
    }

    public void UpdateIslandUserInfo(List<XDRTreasureIslandRankInfo> lst, Action<bool> next)
    {
        List<string> lstMid = new List<string>();
        foreach (XDRTreasureIslandRankInfo item in lst)
        {
            if (!LPCommon.instance.isMIDMine(item.mid) && !LPGameData.instance._dicFriendsInfo.ContainsKey(item.mid))
            {
                lstMid.Add(GetUserMid(item));
            }
        }
        UpdateIslandUserInfo(lstMid, next);
    }

    public void ResetUpdateTimeForIsland()
    {
        _lastUpdateTimeForIsland = 0;
    }
    
    // Update Island Lobby Info
    public void UpdateIslandLobbyInfo(RES_TreasureIslandLobbyInfo msg)
    {
        Logger.Log("RES_TreasureIslandLobbyInfo : " + msg.friendsOnIsland.Count);
        this._lastUpdateTimeForIsland = LPCommon.instance.curTime;
        
        foreach (int key in _dictIslandInfo.Keys)
        {
            IslandInfo info = _dictIslandInfo[key];
            if (info != null)
            {
                info.SetFriendsOnIsland(msg.friendsOnIsland);
            }
        }
    }
    
    public void UpdateIslandInfo(RES_TreasureIslandList msg)
    {
        Logger.Log("UpdateIslandInfo");
        foreach (int key in _dictIslandInfo.Keys)
        {
            IslandInfo info = _dictIslandInfo[key];
            if (info != null)
            {
                info.SetSimpleInfo(msg);
            }
        }
        
        if (LobbyUIControl.instance._popupMgr.isTreasureIslandPopupShown)
        {
            LobbyUIControl.instance._popupMgr.treasureIslandPopup.UpdateInfo(0);
        }
    }
    
    public List<IslandInfo> GetIslandList()
    {
        List<IslandInfo> lst = new List<IslandInfo>();
        foreach (int type in _dictIslandInfo.Keys)
        {
            IslandInfo info = _dictIslandInfo[type];
            if (info != null)
            {
                lst.Add(info);
            }
        }
        
        lst.Sort(CompareFunc);
        
        return lst;
    }
    
    public int CompareFunc(IslandInfo a, IslandInfo b)
    {
        if (a != b && a != null && b != null)
        {
            if (a._islandType < b._islandType)
                return -1;
            if (a._islandType > b._islandType)
                return 1;
            return 0;
        }
        return 0;
    }
    
    public IslandInfo GetIslandInfoByType(int islandType)
    {
        return _dictIslandInfo.ContainsKey(islandType) ? _dictIslandInfo[islandType] : null;
    }
    
    public int GetIslandType(double islandId)
    {
        Logger.Log("GetIslandType : " + islandId);
        foreach (int key in _dictIslandInfo.Keys)
        {
            if (_dictIslandInfo[key].hasIslandId(islandId))
            {
                Logger.Log("hasId : " + _dictIslandInfo[key]._islandType);
                return _dictIslandInfo[key]._islandType;
            }
        }
        
        Logger.Log("landType is 0");
        return 0;
    }
    
    // Check island whether mine
    public bool isIslandMine(int islandType, double islandId)
    {
        Logger.Log("isIslandMine  islandType : " + islandType + ", islandId : " + islandId);
        
        if (!_dictIslandInfo.ContainsKey(islandType))
        {
            return false;
        }
        
        IslandInfo info = _dictIslandInfo[islandType];
        foreach (IslandSimpleInfo item in info._listSimpleInfo)
        {
            Logger.Log("item.islandId : "+ item.islandId);
            if (islandId == item.islandId)
            {
                Logger.Log("item.ownersMid : " + item.ownersMid);
                return LPCommon.instance.isMIDMine(item.ownersMid);
            }
        }
        
        return false;
    }

    public bool canUpdateIsland {
        get {
            return _lastUpdateTimeForIsland + TREASURE_UPDATE_PERIOD <= LPCommon.instance.curTime;
        }
    }
    
    #endregion Island
    
    #region Collection & Event
    
    // CollectionInfo
    public class CollectionInfo
    {
        public int _setid;
        public Dictionary<int, MinimonInfo> _dicCollection = new Dictionary<int, MinimonInfo>();
        public int _maxKey = 0;
        public int _maxGrade = 0;
        public int _rewardType = 0;
        public int _rewardAmount = 0;
        public bool isRewarded = false;
        public bool isCleared = false;
        
        public CollectionInfo(int index)
        {
            _setid = index;
            foreach (int key in LPGameData.instance._dicMinimonInfo.Keys)
            {
                if (LPGameData.instance._dicMinimonInfo[key].setId == index)
                {
                    MinimonInfo info = new MinimonInfo(LPGameData.instance._dicMinimonInfo[key]);
                    
                    info.bGet = false;
                    
                    if (info.grade > _maxGrade)
                    {
                        _maxGrade = info.grade;
                        _maxKey = key;
                        _rewardType = info.rewardId;
                        _rewardAmount = info.rewardCount;
                    }

                    _dicCollection[key] = info;
                }
            }
        }
        
        public void UpdateCollectionInfo(XDRMinimonAtlasInfo info)
        {
            Logger.Log("UpdateCollectionInfo : " + info.minimonId);
            int key = (int)info.minimonId;
            if (_dicCollection.ContainsKey(key))
            {
                _dicCollection[key].bGet = true;
                
                if(_maxKey == key)
                {
                    isCleared = true;
                    isRewarded = info.isRewarded;
                    
                    Logger.Log("key : " + key + ", isCleared : " + isCleared + ", isRewarded : " + isRewarded);
                }
            }
        }
        
        public bool hasReward()
        {
            return (isCleared && !isRewarded);
        }
    }
    
    public void UpdateCollectionInfo(RES_MinimonAtlasInfo msg)
    {
        Logger.Log("RES_MinimonAtlasInfo");
        bool hasReward = false;
        foreach (XDRMinimonAtlasInfo info in msg.infos)
        {
            int key = (int)info.minimonId;
            if (_dicMinimonInfo.ContainsKey(key))
            {
                MinimonInfo minimon = _dicMinimonInfo[key];
                if (minimon != null && _dicCollectionInfo.ContainsKey(minimon.setId))
                {
                    _dicCollectionInfo[minimon.setId].UpdateCollectionInfo(info);
                    
                    if (_dicCollectionInfo[minimon.setId].hasReward())
                    {
                        hasReward = true;
                    }
                }
            }
        }
        
        LobbyUIControl.instance.hasMinimonCollectionReward = hasReward;
        LobbyUIControl.instance._popupMgr.minimonListPopup.hasMinimonCollectionReward = hasReward;
    }
    
    public void UpdateMinimonCollectionReward(int minimonid)
    {
        Logger.Log("UpdateMinimonCollectionReward : " + minimonid);
        MinimonInfo info = GetMinimon(minimonid);
        if (info == null)
        {
            return;
        }
        
        if (!_dicCollectionInfo.ContainsKey(info.setId))
        {
            return;
        }
        
        CollectionInfo c = _dicCollectionInfo[info.setId];
        if (c == null)
        {
            return;
        }
        
        if (!c.isRewarded && info.bMax)
        {
            LobbyUIControl.instance.hasMinimonCollectionReward = true;
            if (LobbyUIControl.instance._popupMgr.isMinimonListPopupShown)
            {
                LobbyUIControl.instance._popupMgr.minimonListPopup.hasMinimonCollectionReward = true;
            }
        }
    }
    
    // Collect Event User Info
    public class CollectEventObjectInfo
    {
        public int _index;
        public int _value;
        public int _group;
        
        public bool _bGet = false;
        
        public CollectEventObjectInfo(XDRCollectEventUserInfoObject info, int index, int group)
        {
            _value = info.objectInfo.value;
            _group = group;
            _bGet = info.collect;
            _index = index;
        }
    }
    
    public class CollectEventGroupInfo
    {
        public int _group; //group_id
        public bool _isCompleted;
        public bool _isRewardReceived;
        
        public Dictionary<int, CollectEventObjectInfo> _dict = new Dictionary<int, CollectEventObjectInfo>();
        
        public CollectEventGroupInfo(XDRCollectEventUserInfoObjectGroup info)
        {
            _dict.Clear();
            _group = info.groupId;
            _isCompleted = info.complete;
            _isRewardReceived = info.rewardReceive;
            info.listObject.Sort(CompareFunc);
            for (int i = 0; i < info.listObject.Count; i++)
            {
                _dict[info.listObject[i].objectInfo.value] = new CollectEventObjectInfo(info.listObject[i], i, _group);
            }
        }

        public int CompareFunc(XDRCollectEventUserInfoObject a, XDRCollectEventUserInfoObject b)
        {
            if (a != b && a != null && b != null)
            {
                if (a.objectInfo.order > b.objectInfo.order)
                    return 1;
                if (a.objectInfo.order < b.objectInfo.order)
                    return -1;
                return 0;
            }
            return 0;
        }
        
        public bool ContainLevel(int level)
        {
            return _dict.ContainsKey(level);
        }
        
        public CollectEventObjectInfo GetCollectEventObjectInfo(int level)
        {
            return _dict.ContainsKey(level) ? _dict[level] : null;
        }
    }
    
    public class CollectEventTypeInfo
    {
        public int type;
        public Dictionary<int, CollectEventGroupInfo> _dict = new Dictionary<int, CollectEventGroupInfo>();
        
        public CollectEventTypeInfo(RES_V270_CollectEventUserInfo msg)
        {
            UpdateCollectEventTypeInfo(msg);
        }
        
        public void UpdateCollectEventTypeInfo(RES_V270_CollectEventUserInfo msg)
        {
            Logger.Log("UpdateCollectEventTypeInfo" );
            _dict.Clear();
            if (msg == null || msg.listGroup.Count == 0)
            {
                Logger.Log("RES_V270_CollectEventUserInfo is empty!");
            }

            foreach (XDRCollectEventUserInfoObjectGroup item in msg.listGroup)
            {
                _dict[item.groupId] = new CollectEventGroupInfo(item);
            }

            type = msg.eventType;
            
            CheckRewardReceived();
        }
        
        public void UpdateCollectEventTypeInfo(RES_V270_CollectEventReceiveReward msg)
        {
            Logger.Log("RES_V270_CollectEventReceiveReward : " + msg.groupId);
            if (msg.eventType == type && _dict.ContainsKey(msg.groupId))
            {
                _dict[msg.groupId]._isRewardReceived = true;
            }
            
            CheckRewardReceived();
        }
        
        public bool ContainLevel(int group, int level)
        {
            return _dict.ContainsKey(group) ? _dict[group].ContainLevel(level) : false;
        }
        
        public CollectEventObjectInfo GetCollectEventObjectInfo(int group, int level)
        {
            return _dict.ContainsKey(group) ? _dict[group].GetCollectEventObjectInfo(level) : null;
        }
        
        public CollectEventObjectInfo GetCollectEventObjectInfo(int level)
        {
            foreach (int key in _dict.Keys)
            {
                CollectEventObjectInfo info = GetCollectEventObjectInfo(key, level);
                if (info != null)
                {
                    return info;
                }
            }
            return null;
        }
        
        public bool CheckRewardReceived()
        {
            bool hasReward = false;
            
            foreach (int key in _dict.Keys)
            {
                CollectEventGroupInfo info = _dict[key];
                if (info._isCompleted && !info._isRewardReceived)
                {
                    hasReward = true;
                    break;
                }
            }
            
            if (NewLobbyControl.instance != null) 
            {
                NewLobbyControl.instance.SetCheckReward(type, hasReward);
            }
            return hasReward;
        }
        
        public bool isCollectEventLevel(int level)
        {
            if (type == 1)
            {
                foreach (int key in _dict.Keys)
                {
                    CollectEventGroupInfo info = _dict[key];
                    if (info.ContainLevel(level))
                    {
                        CollectEventObjectInfo info2 = info.GetCollectEventObjectInfo(level);
                        return info2._bGet ? false : true;
                    }
                }
            }
            
            return false;
        }
    }
    
    public void CheckRewardReceived(int type)
    {
        if (_dicCollectEventTypeInfo.ContainsKey(type))
        {
            _dicCollectEventTypeInfo[type].CheckRewardReceived();
        }
    }
    
    public void UpdateCollectEventUserInfo(RES_V270_CollectEventUserInfo msg)
    {
        Logger.Log("UpdateCollectEventUserInfo" );
        if (_dicCollectEventTypeInfo.ContainsKey(msg.eventType))
        {
            _dicCollectEventTypeInfo[msg.eventType].UpdateCollectEventTypeInfo(msg);
        }
        else
        {
            _dicCollectEventTypeInfo[msg.eventType] = new CollectEventTypeInfo(msg);
        }
        
        if (LobbyUIControl.instance != null)
        {
            switch (msg.eventType)
            {
                case 1:
                    break;
                case 2:
                    if (LobbyUIControl.instance._popupMgr.isCollectMinimonPopupShown)
                    {
                        LobbyUIControl.instance._popupMgr.collectMinimonPopup.UpdateData();
                    }
                    break;
                default:
                    break;
            }
        }
    }
    
    public void OnCollectEventReceiveReward(RES_V270_CollectEventReceiveReward msg)
    {
        Logger.Log("RES_V270_CollectEventReceiveReward : " + msg.groupId);
        if (_dicCollectEventTypeInfo.ContainsKey(msg.eventType))
        {
            _dicCollectEventTypeInfo[msg.eventType].UpdateCollectEventTypeInfo(msg);
        }
    }
    
    public bool isCollectEventLevel(int type, int level)
    {
        if (!isEventPlayable(type))
        {
            return false;
        }
        
        return _dicCollectEventTypeInfo.ContainsKey(type) ? _dicCollectEventTypeInfo[type].isCollectEventLevel(level) : false;
    }
    
    public bool isCollectEventLevel(int level)
    {
        foreach (int key in _dicCollectEventTypeInfo.Keys)
        {
            if (isCollectEventLevel(key, level))
            {
                return true;
            }
        }
        
        return false;
    }
    
    public CollectEventObjectInfo GetCollectEventObjectInfo(int level)
    {
        foreach (int key in _dicCollectEventTypeInfo.Keys)
        {
            if (_dicCollectEventTypeInfo[key] != null)
            {
                CollectEventObjectInfo info = _dicCollectEventTypeInfo[key].GetCollectEventObjectInfo(level);
                if (info != null)
                {
                    return info;
                }
            }
        }
        
        return null;
    }
    
    public CollectEventTypeInfo GetCollectEventTypeInfo(int type)
    {
        if (_dicCollectEventTypeInfo.ContainsKey(type))
        {
            return _dicCollectEventTypeInfo[type];
        }
        return null;
    }
    
    public string GetCollectEventRewardSprite(int type, bool isSmall = false)
    {
        string sprite = string.Empty;
        
        CollectEventTypeInfo info = GetCollectEventTypeInfo(type);
        if (info != null)
        {
            CollectEventObjectInfo objectInfo = info.GetCollectEventObjectInfo(LPCommon.instance.startGameInfo.mapID);
            if (objectInfo != null)
            {
                sprite = string.Format("Badge_{0}star", 4 - objectInfo._group);
            }
        }
        
        return sprite;
    }
    
    #endregion Collection & Event
    
    #region Ruby Shop
    
    public class RubyInfo
    {
        public int goodsID;
        
        public string strCategory;
        public string strProductID;
        public float price;
        
        public int ruby;
        public int bonus;
        public int ratio;

        public int reward;
        public int rewardAmount;

        public RubyInfo()
        {
        }

        public bool isGoodsDiscount
        {
            get
            {
                return string.IsNullOrEmpty(strCategory) ? false : strCategory.StartsWith("cashback");
            }
        }
        
        public bool isOneTimeChanceGoods
        {
            get
            {
                return string.IsNullOrEmpty(strCategory) ? false : strCategory.StartsWith("one_time_one_chance");
            }
        }

        public bool isSallyPackage
        {
            get
            {
                return string.IsNullOrEmpty(strCategory) ? false : strCategory.StartsWith("sally_package");
            }
        }

        public bool isLeonardPackage
        {
            get
            {
                return string.IsNullOrEmpty(strCategory) ? false : strCategory.StartsWith("leonard_package");
            }
        }

        public bool isSameCategory(string category)
        {
            return category == strCategory;
        }
    }
    
    // Get the list of category 
    public List<RubyInfo> GetRubyListByCategory(string category)
    {
        List<RubyInfo> lst = new List<RubyInfo>();
        foreach (int goodsID in _dicRubyInfo.Keys)
        {
            RubyInfo info = _dicRubyInfo[goodsID];
            if (info != null && info.isSameCategory(category))
            {
                lst.Add(info);
            }
        }
        
        lst.Sort(CompareFunc);
        
        return lst;
    }
    
    public int CompareFunc(RubyInfo a, RubyInfo b)
    {
        if (a != b && a != null && b != null)
        {
            if (a.ruby < b.ruby)
                return -1;
            if (a.ruby > b.ruby)
                return 1;
            return (a.goodsID > b.goodsID) ? -1 : 1;
        }
        return 0;
    }
    
    #endregion Ruby Shop


    public List<string> lstSkillType
    {
        get
        {
            if (_dicSkillType == null || _dicSkillType.Count == 0)
            {
                return null;
            }

            List<string> lst = new List<string>();

            for (int key = 1; key < _dicSkillType.Count + 1; key++)
            {
                if (_dicSkillType.ContainsKey(key))
                {
                    lst.Add(_dicSkillType[key]);
                }
            }

            return lst;
        }
    }
    
    public List<string> lstSkillProduct
    {
        get
        {
            if (_dicSkillProduct == null || _dicSkillProduct.Count == 0)
            {
                return null;
            }
            
            List<string> lst = new List<string>();
            
            for (int key = 1; key < _dicSkillProduct.Count + 1; key++)
            {
                if (_dicSkillProduct.ContainsKey(key))
                {
                    lst.Add(_dicSkillProduct[key]);
                }
            }
            
            return lst;
        }
    }
    
    public List<string> lstSkillEquipment
    {
        get
        {
            if (_dicSkillEquipment == null || _dicSkillEquipment.Count == 0)
            {
                return null;
            }

            List<string> lst = new List<string>();

            for (int key = 1; key < _dicSkillEquipment.Count + 1; key++)
            {
                if (_dicSkillEquipment.ContainsKey(key))
                {
                    lst.Add(_dicSkillEquipment[key]);
                }
            }

            return lst;
        }
    }
    
    public List<string> lstSkillDestruction
    {
        get
        {
            if (_dicSkillDestruction == null || _dicSkillDestruction.Count == 0)
            {
                return null;
            }

            List<string> lst = new List<string>();

            for (int key = 1; key < _dicSkillDestruction.Count + 1; key++)
            {
                if (_dicSkillDestruction.ContainsKey(key))
                {
                    lst.Add(_dicSkillDestruction[key]);
                }
            }

            return lst;
        }
    }
    
    public List<string> lstSkillBlock
    {
        get
        {
            if (_dicSkillBlock == null || _dicSkillBlock.Count == 0)
            {
                return null;
            }

            List<string> lst = new List<string>();

            for (int key = 1; key < _dicSkillBlock.Count + 1; key++)
            {
                if (_dicSkillBlock.ContainsKey(key))
                {
                    lst.Add(_dicSkillBlock[key]);
                }
            }

            return lst;
        }
    }
    
    public List<string> lstSkillFixture
    {
        get
        {
            if (_dicSkillFixture == null || _dicSkillFixture.Count == 0)
            {
                return null;
            }

            List<string> lst = new List<string>();

            for (int key = 1; key < _dicSkillFixture.Count + 1; key++)
            {
                if (_dicSkillFixture.ContainsKey(key))
                {
                    lst.Add(_dicSkillFixture[key]);
                }
            }

            return lst;
        }
    }
    
    public Dictionary<long, SkillInfo> dicSkillInfo
    {
        get
        {
            return _dicSkillInfo;
        }
    }
    
    #region Info Data
    
    #region Skill
    
    public class SkillInfo
    {
        public string description;
        public string gachaDescription;
        public string friendDescription;
        public string comment;

        public long id;
        public int type;
        public int time;
        public int ratio;
        public int cnt;
        public int pid;
        public int eid;
        public int oid;
        public int geid;
        public int goid;
        public int gcnt;

        public SkillInfo()
        {
            this.id = 0;
            this.type = 0;
            this.time = 0;
            this.cnt = 0;
            this.pid = 0;
            this.eid = 0;
            this.oid = 0;
            this.geid = 0;
            this.goid = 0;
            this.gcnt = 0;
            this.ratio = 0;
            this.description = string.Empty;
            this.gachaDescription = string.Empty;
            this.friendDescription = string.Empty;
            this.comment = string.Empty;
        }
        
        public SkillInfo(string key, Dictionary<string, System.Object> skill)
        {
            id = Convert.ToInt64(key);
            Load(skill);
            UpdateSkill();
        }
        
        public void Load(Dictionary<string, System.Object> skill)
        {
            this.type = Convert.ToInt32(skill["M_Skill_Type"]);
            this.time = Convert.ToInt32(skill["M_Skill_Time"]);
            this.cnt = Convert.ToInt32(skill["M_Skill_Value"]);
            this.pid = Convert.ToInt32(skill["M_Skill_Pid"]);
            this.eid = Convert.ToInt32(skill["M_Skill_Aid"]);
            this.oid = Convert.ToInt32(skill["M_Skill_Oid"]);
            if (skill.ContainsKey("M_Skill_Goal_Blk"))
            {
                this.geid = Convert.ToInt32(skill["M_Skill_Goal_Blk"]);
            }
            if (skill.ContainsKey("M_Skill_Goal_Fix"))
            {
                this.goid = Convert.ToInt32(skill["M_Skill_Goal_Fix"]);
            }
            if (skill.ContainsKey("M_Skill_Goal_Cnt"))
            {
                this.gcnt = Convert.ToInt32(skill["M_Skill_Goal_Cnt"]);
                this.ratio = this.gcnt;
            }
        }
        
        public Dictionary<string, System.Object> Save()
        {
            Dictionary<string, System.Object> dict = new Dictionary<string, System.Object>();
            dict["M_Skill_Type"] = this.type;
            dict["M_Skill_Time"] = this.time;
            dict["M_Skill_Value"] = this.cnt;
            dict["M_Skill_Pid"] = this.pid;
            dict["M_Skill_Aid"] = this.eid;
            dict["M_Skill_Oid"] = this.oid;
            dict["M_Skill_Goal_Blk"] = this.geid; // M_Skill_Goal_Blk
            dict["M_Skill_Goal_Fix"] = this.goid; // M_Skill_Goal_Fix
            dict["M_Skill_Goal_Cnt"] = this.gcnt; // M_Skill_Goal_Cnt
            
            return dict;
        }
        
        public void Copy(SkillInfo info)
        {
            description = info.description;
            gachaDescription = info.gachaDescription;
            friendDescription = info.friendDescription;
            comment = info.comment;
            
            this.id = info.id;
            this.type = info.type;
            this.time = info.time;
            this.ratio = info.ratio;
            this.cnt = info.cnt;
            this.pid = info.pid;
            this.eid = info.eid;
            this.oid = info.oid;
            this.geid = info.geid;
            this.goid = info.goid;
            this.gcnt = info.gcnt;
        }
        
        public void UpdateSkill()
        {
            LPGameData gameData = LPGameData.instance;
            if (gameData == null) {
                return;
            }
            
            if (!gameData._dicSkillType.ContainsKey(this.type)) {
                return;
            }

            if (this.type == 0) {
                this.type = 0;
                this.time = 0;
                this.ratio = 0;
                this.cnt = 0;
                this.pid = 0;
                this.eid = 0;
                this.oid = 0;
                this.geid = 0;
                this.goid = 0;
                this.gcnt = 0;
                this.description = string.Empty;
                this.gachaDescription = string.Empty;
                this.friendDescription = string.Empty;

                return;
            }
            
            string ratioStr = string.Empty;
            if (this.gcnt > 25) {
                ratioStr = Localization.Get("lb_minimon_ratio_high");
            } else if (this.gcnt > 15) {
                ratioStr = Localization.Get("lb_minimon_ratio_normal");
            } else if (this.gcnt > 5) {
                ratioStr = Localization.Get("lb_minimon_ratio_low");
            } else {
                ratioStr = Localization.Get("lb_minimon_ratio_lowest");
            }
            
            string str = gameData._dicSkillType[this.type];
            int index = str.LastIndexOf("_");
            string gachaStr = "lb_gacha_desc" + str.Substring(index);
            string friendStr = "lb_friend_desc" + str.Substring(index);
            
            //Skill ID - 20160513
            string keySkill = string.Format("lb_skill_text_{0}", this.id);
            if (Localization.Exists(keySkill))
            {
                this.comment = Localization.Get(keySkill);
            }
            else
            {
                this.comment = string.Empty;
            }

            switch(this.type)
            {
                case 1:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.gcnt = 0;
                    this.description = string.Format(Localization.Get(str), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), this.cnt);
                    break;
                case 2:
                    this.ratio = 0;
                    this.eid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.gcnt = 0;
                    this.pid = this.pid == 0 ? 1 : this.pid;
                    float fSeconds = (float)this.time / 60.0f;
                    this.description = string.Format(Localization.Get(str), fSeconds.ToString("###.#"), Localization.Get(gameData._dicSkillProduct[this.pid]), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), fSeconds.ToString("###.#"), Localization.Get(gameData._dicSkillProduct[this.pid]), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), fSeconds.ToString("###.#"), Localization.Get(gameData._dicSkillProduct[this.pid]), this.cnt);
                    break;
                case 3:
                    this.time = 0;
                    this.pid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.eid = this.eid == 0 ? 1 : this.eid;
                    this.description = string.Format(Localization.Get(str), ratioStr, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), ratioStr, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), ratioStr, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    break;
                case 4:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.oid = this.oid == 0 ? 1 : this.oid;
                    this.description = string.Format(Localization.Get(str), ratioStr, Localization.Get(gameData._dicSkillDestruction[this.oid]), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), ratioStr, Localization.Get(gameData._dicSkillDestruction[this.oid]), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), ratioStr, Localization.Get(gameData._dicSkillDestruction[this.oid]), this.cnt);
                    break;
                case 5:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.geid = 0;
                    this.goid = this.goid == 0 ? 1 : this.goid;
                    this.oid = this.oid == 0 ? 1 : this.oid;
                    this.description = string.Format(Localization.Get(str), Localization.Get(gameData._dicSkillFixture[this.goid]), this.gcnt, Localization.Get(gameData._dicSkillDestruction[this.oid]), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), Localization.Get(gameData._dicSkillFixture[this.goid]), this.gcnt, Localization.Get(gameData._dicSkillDestruction[this.oid]), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), Localization.Get(gameData._dicSkillFixture[this.goid]), this.gcnt, Localization.Get(gameData._dicSkillDestruction[this.oid]), this.cnt);
                    break;
                case 6:
                    this.time = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.description = string.Format(Localization.Get(str), ratioStr, this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), ratioStr, this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), ratioStr, this.cnt);
                    break;
                case 7:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.oid = 0;
                    this.goid = 0;
                    this.geid = this.geid == 0 ? 1 : this.geid;
                    this.description = string.Format(Localization.Get(str), Localization.Get(gameData._dicSkillBlock[this.geid]), this.gcnt, this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), Localization.Get(gameData._dicSkillBlock[this.geid]), this.gcnt, this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), Localization.Get(gameData._dicSkillBlock[this.geid]), this.gcnt, this.cnt);
                    break;
                case 8:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.description = string.Format(Localization.Get(str), this.gcnt, this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), this.gcnt, this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), this.gcnt, this.cnt);
                    break;
                case 9:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.oid = 0;
                    this.goid = 0;
                    this.geid = this.geid == 0 ? 1 : this.geid;
                    this.description = string.Format(Localization.Get(str), Localization.Get(gameData._dicSkillBlock[this.geid]), this.gcnt, this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), Localization.Get(gameData._dicSkillBlock[this.geid]), this.gcnt, this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), Localization.Get(gameData._dicSkillBlock[this.geid]), this.gcnt, this.cnt);
                    break;
                case 10:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.oid = 0;
                    this.goid = 0;
                    this.geid = this.geid == 0 ? 1 : this.geid;
                    this.description = string.Format(Localization.Get(str), Localization.Get(gameData._dicSkillBlock[this.geid]), this.gcnt, this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), Localization.Get(gameData._dicSkillBlock[this.geid]), this.gcnt, this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), Localization.Get(gameData._dicSkillBlock[this.geid]), this.gcnt, this.cnt);
                    break;
                case 11:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.oid = 0;
                    this.goid = 0;
                    this.geid = this.geid == 0 ? 1 : this.geid;
                    this.eid = this.eid == 0 ? 1 : this.eid;
                    this.description = string.Format(
                        Localization.Get(str),
                        Localization.Get(gameData._dicSkillBlock[this.geid]),
                        this.gcnt,
                        this.cnt,
                        Localization.Get(gameData._dicSkillEquipment[this.eid]));
                    this.gachaDescription = string.Format(
                        Localization.Get(gachaStr),
                        Localization.Get(gameData._dicSkillBlock[this.geid]),
                        this.gcnt,
                        this.cnt,
                        Localization.Get(gameData._dicSkillEquipment[this.eid]));
                    this.friendDescription = string.Format(
                        Localization.Get(friendStr),
                        Localization.Get(gameData._dicSkillBlock[this.geid]),
                        this.gcnt,
                        this.cnt,
                        Localization.Get(gameData._dicSkillEquipment[this.eid]));
                    break;
                case 12:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.goid = 0;
                    this.geid = this.geid == 0 ? 1 : this.geid;
                    this.oid = this.oid == 0 ? 1 : this.oid;
                    this.description = string.Format(
                        Localization.Get(str),
                        Localization.Get(gameData._dicSkillBlock[this.geid]),
                        this.gcnt,
                        Localization.Get(gameData._dicSkillDestruction[this.oid]),
                        this.cnt);
                    this.gachaDescription = string.Format(
                        Localization.Get(gachaStr),
                        Localization.Get(gameData._dicSkillBlock[this.geid]),
                        this.gcnt,
                        Localization.Get(gameData._dicSkillDestruction[this.oid]),
                        this.cnt);
                    this.friendDescription = string.Format(
                        Localization.Get(friendStr),
                        Localization.Get(gameData._dicSkillBlock[this.geid]),
                        this.gcnt,
                        Localization.Get(gameData._dicSkillDestruction[this.oid]),
                        this.cnt);
                    break;
                case 13:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.eid = this.eid == 0 ? 1 : this.eid;
                    this.description = string.Format(
                        Localization.Get(str),
                        this.gcnt,
                        Localization.Get(gameData._dicSkillEquipment[this.eid]),
                        this.cnt);
                    this.gachaDescription = string.Format(
                        Localization.Get(gachaStr),
                        this.gcnt,
                        Localization.Get(gameData._dicSkillEquipment[this.eid]),
                        this.cnt);
                    this.friendDescription = string.Format(
                        Localization.Get(friendStr),
                        this.gcnt,
                        Localization.Get(gameData._dicSkillEquipment[this.eid]),
                        this.cnt);
                    break;
                case 14:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.oid = this.oid == 0 ? 1 : this.oid;
                    this.description = string.Format(
                        Localization.Get(str),
                        this.gcnt,
                        Localization.Get(gameData._dicSkillDestruction[this.oid]),
                        this.cnt);
                    this.gachaDescription = string.Format(
                        Localization.Get(gachaStr),
                        this.gcnt,
                        Localization.Get(gameData._dicSkillDestruction[this.oid]),
                        this.cnt);
                    this.friendDescription = string.Format(
                        Localization.Get(friendStr),
                        this.gcnt,
                        Localization.Get(gameData._dicSkillDestruction[this.oid]),
                        this.cnt);
                    break;
                case 15:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.description = string.Format(Localization.Get(str), this.gcnt, this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), this.gcnt, this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), this.gcnt, this.cnt);
                    break;
                case 16:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.eid = this.eid == 0 ? 1 : this.eid;
                    this.description = string.Format(Localization.Get(str), this.gcnt, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), this.gcnt, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), this.gcnt, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    break;
                case 17:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.gcnt = 0;
                    this.eid = this.eid == 0 ? 1 : this.eid;
                    this.description = string.Format(Localization.Get(str), Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    break;
                case 18:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.gcnt = 0;
                    this.oid = this.oid == 0 ? 1 : this.oid;
                    this.description = string.Format(Localization.Get(str), Localization.Get(gameData._dicSkillDestruction[this.oid]), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), Localization.Get(gameData._dicSkillDestruction[this.oid]), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), Localization.Get(gameData._dicSkillDestruction[this.oid]), this.cnt);
                    break;
                case 19:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.gcnt = 0;
                    this.description = string.Format(Localization.Get(str), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), this.cnt);
                    break;
                case 20:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.gcnt = 0;
                    this.eid = this.eid == 0 ? 1 : this.eid;
                    this.description = string.Format(Localization.Get(str), Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    break;
                case 21:
                    this.time = 0;
                    this.cnt = 1;
                    this.pid = 0;
                    this.eid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.description = string.Format(Localization.Get(str), ratioStr);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), ratioStr);
                    this.friendDescription = string.Format(Localization.Get(friendStr), ratioStr);
                    break;
                case 22:
                    this.time = 0;
                    this.ratio = 0;
                    this.cnt = 1;
                    this.pid = 0;
                    this.eid = 0;
                    this.oid = 0;
                    this.goid = 0;
                    this.geid = this.geid == 0 ? 1 : this.geid;
                    this.description = string.Format(Localization.Get(str), Localization.Get(gameData._dicSkillBlock[this.geid]), this.gcnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), Localization.Get(gameData._dicSkillBlock[this.geid]), this.gcnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), Localization.Get(gameData._dicSkillBlock[this.geid]), this.gcnt);
                    break;
                case 23:
                    this.time = 0;
                    this.ratio = 0;
                    this.cnt = 1;
                    this.pid = 0;
                    this.eid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.description = string.Format(Localization.Get(str), this.gcnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), this.gcnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), this.gcnt);
                    break;
                case 24:
                    this.time = 0;
                    this.ratio = 0;
                    this.cnt = 1;
                    this.pid = 0;
                    this.eid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.gcnt = 0;
                    this.description = Localization.Get(str);
                    this.gachaDescription = Localization.Get(gachaStr);
                    this.friendDescription = Localization.Get(friendStr);
                    break;
                case 25:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = this.eid == 0 ? 1 : this.eid;
                    this.oid = 0;
                    this.goid = this.goid == 0 ? 1 : this.goid;
                    this.description = string.Format(Localization.Get(str), Localization.Get(gameData._dicSkillFixture[this.goid]), this.gcnt, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), Localization.Get(gameData._dicSkillFixture[this.goid]), this.gcnt, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), Localization.Get(gameData._dicSkillFixture[this.goid]), this.gcnt, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    break;
                case 26:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = 0;
                    this.eid = this.eid == 0 ? 1 : this.eid;
                    this.description = string.Format(Localization.Get(str), this.gcnt, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), this.gcnt, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), this.gcnt, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    break;
                case 27:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.eid = 0;
                    this.geid = 0;
                    this.goid = this.goid == 0 ? 1 : this.goid;
                    this.oid = this.oid == 0 ? 1 : this.oid;
                    this.description = string.Format(Localization.Get(str), Localization.Get(gameData._dicSkillFixture[this.goid]), this.gcnt, Localization.Get(gameData._dicSkillDestruction[this.oid]), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), Localization.Get(gameData._dicSkillFixture[this.goid]), this.gcnt, Localization.Get(gameData._dicSkillDestruction[this.oid]), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), Localization.Get(gameData._dicSkillFixture[this.goid]), this.gcnt, Localization.Get(gameData._dicSkillDestruction[this.oid]), this.cnt);
                    break;
                case 28:
                    this.time = 0;
                    this.ratio = 0;
                    this.pid = 0;
                    this.oid = 0;
                    this.geid = 0;
                    this.goid = this.goid == 0 ? 1 : this.goid;
                    this.eid = this.eid == 0 ? 1 : this.eid;
                    this.description = string.Format(Localization.Get(str), Localization.Get(gameData._dicSkillFixture[this.goid]), this.gcnt, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.gachaDescription = string.Format(Localization.Get(gachaStr), Localization.Get(gameData._dicSkillFixture[this.goid]), this.gcnt, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    this.friendDescription = string.Format(Localization.Get(friendStr), Localization.Get(gameData._dicSkillFixture[this.goid]), this.gcnt, Localization.Get(gameData._dicSkillEquipment[this.eid]), this.cnt);
                    break;
            }
        }
    }
    
    public void UpdateSkillInfo()
    {
        _dicSkillInfo.Clear();

        // skill
        Dictionary<string, System.Object> dictMaster = LPCommon.instance.GetSkillData();
        System.Object skillObj = null;
        Dictionary<string, System.Object> dictSkill = null;
        if (dictMaster.TryGetValue("skill", out skillObj))
        {
            dictSkill = (Dictionary<string, System.Object>)skillObj;
        }
        
        foreach (var key in dictSkill.Keys)
        {
            if (dictSkill.TryGetValue(key, out skillObj))
            {
                Dictionary<string, System.Object> skill = (Dictionary<string, System.Object>)skillObj;
                SkillInfo info = new SkillInfo(key, skill);
                _dicSkillInfo[info.id] = info;
            }
        }

        System.Object minimonObj = null;
        Dictionary<string, System.Object> dictMinimonSkill = null;
        if (dictMaster.TryGetValue("minimon", out minimonObj))
        {
            dictMinimonSkill = (Dictionary<string, System.Object>)minimonObj;
            foreach (string key in dictMinimonSkill.Keys)
            {
                int descriptor = Convert.ToInt32(key);
                if (_dicMinimonInfo.ContainsKey(descriptor))
                {
                    string[] arrWords = null;
                    SkillInfo info = null;
                    MinimonInfo mini = _dicMinimonInfo[descriptor];
                    
                    Dictionary<string, System.Object> skill = (Dictionary<string, System.Object>)dictMinimonSkill[key];
                    arrWords = ((string)skill["M_Skills"]).Split(',');
                    foreach (string word in arrWords)
                    {
                        if (string.IsNullOrEmpty(word))
                        {
                            continue;
                        }

                        long id = Convert.ToInt32(word);
                        if (_dicSkillInfo.TryGetValue(id, out info))
                        {
                            mini.skills.Add(info);
                            if (info.time > 0)
                            {
                                mini.productIndex = info.pid;
                                mini.productTime = info.time * 1000 * 60;
                            }
                        }
                    }
                }
            }
        }
    }

    public bool hasPrevMinimon(int minimonid)
    {
        bool hasPrev = false;
        foreach (int key in _dicEvolutionInfo.Keys)
        {
            EvolutionInfo info = _dicEvolutionInfo[key];
            if (info != null && info.nextMinimonID == minimonid)
            {
                hasPrev = true;
                break;
            }
        }
        return hasPrev;
    }

    // Load the master tables from the text data
    public void UpdateGameInfo()
    {
        _dicMinimonInfo.Clear();
        _dicEvolutionInfo.Clear();
        _dicCollectionInfo.Clear();
        _dicRivalInfo.Clear();
        _dicItemInfo.Clear();
        _dicRubyInfo.Clear();
        _dicGachaInfo.Clear();
        _dicIngredientInfo.Clear();
        _dicEvolutionCostInfo.Clear();
        _dicTreasureBoxInfo.Clear();
        _dictIslandInfo.Clear();
        _dicSkillType.Clear();
        _dicSkillProduct.Clear();
        _dicSkillEquipment.Clear();
        _dicSkillDestruction.Clear();
        _dicSkillBlock.Clear();
        _dicSkillFixture.Clear();
        _dicVirtualUserInfo.Clear();

        Dictionary<string, System.Object> dictMaster = LPCommon.instance.GetTextData();
        System.Object obj = null;
        List<MinimonInfo> lstMinimon = new List<MinimonInfo>();

        // minimon
        if (dictMaster.TryGetValue("minimon", out obj))
        {
            Dictionary<string, System.Object> dictMinimon = (Dictionary<string, System.Object>)obj;
            foreach (string key in dictMinimon.Keys)
            {
                Dictionary<string, System.Object> minimon = (Dictionary<string, System.Object>)dictMinimon[key];
                Logger.Log("dictMinimon key = " + key);

                MinimonInfo info = new MinimonInfo();
                info.id = Convert.ToInt32(key);
                info.setId = 0;
                info.grade = Convert.ToInt32(minimon["M_Grade"]);
                info.type = Convert.ToInt32(minimon["M_Type"]);
                info.isLimited = Convert.ToInt32(minimon["M_Limited"]);
                info.isNew = Convert.ToInt32(minimon["M_New"]);
                info.bMax = Convert.ToInt32(minimon["M_Max"]) > 0;
                info.isSuper = Convert.ToInt32(minimon["M_Super"]);
                info.isNextMax = Convert.ToInt32(minimon["M_NextMax"]);
                info.rewardId = minimon.ContainsKey("M_RewardId") ? Convert.ToInt32(minimon["M_RewardId"]) : 0;
                info.rewardCount = minimon.ContainsKey("M_RewardCnt") ? Convert.ToInt32(minimon["M_RewardCnt"]) : 0;
                info.lastProductTime = 0;
                info.name = minimon["M_Name"].ToString();
                info.prefabName = minimon["M_Prefab"].ToString();

                _dicMinimonInfo[info.id] = info;
                lstMinimon.Add(info);
            }
        }

        // skill_type
        Logger.Log("************* skill_desc ************");
        if (dictMaster.TryGetValue("skill_desc", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int index = Convert.ToInt32(key);
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                _dicSkillType[index] = item["M_Skill_Type"].ToString();
                Logger.Log("key = " + index + ", value = " + _dicSkillType[index]);
            }
        }

        // skill_item
        Logger.Log("************* skill_item ************");
        if (dictMaster.TryGetValue("skill_item", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int index = Convert.ToInt32(key);
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                _dicSkillProduct[index] = Localization.Get((string)item["M_Skill_IKey"]);
                Logger.Log("key = " + index + ", value = " + _dicSkillProduct[index]);
            }
        }

        // skill_equip
        Logger.Log("************* skill_equip ************");
        if (dictMaster.TryGetValue("skill_equip", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int index = Convert.ToInt32(key);
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                _dicSkillEquipment[index] = item["M_Skill_EKey"].ToString();
                Logger.Log("key = " + index + ", value = " + _dicSkillEquipment[index]);
            }
        }

        // skill_ops
        Logger.Log("************* skill_ops ************");
        if (dictMaster.TryGetValue("skill_ops", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int index = Convert.ToInt32(key);
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                _dicSkillDestruction[index] = item["M_Skill_OKey"].ToString();
                Logger.Log("key = " + index + ", value = " + _dicSkillDestruction[index]);
            }
        }

        // skill_goal_A
        Logger.Log("************* skill_goal_A ************");
        if (dictMaster.TryGetValue("skill_goal_A", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int index = Convert.ToInt32(key);
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                _dicSkillBlock[index] = item["M_Skill_Goal_EKey"].ToString();
            }
        }

        // skill_goal_B
        Logger.Log("************* skill_goal_B ************");
        if (dictMaster.TryGetValue("skill_goal_B", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int index = Convert.ToInt32(key);
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                _dicSkillFixture[index] = item["M_Skill_Goal_OKey"].ToString();
            }
        }

        // evolution
        if (dictMaster.TryGetValue("evolution", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int index = Convert.ToInt32(key);
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                if (item != null)
                {
                    EvolutionInfo info = new EvolutionInfo(index, item);
                    _dicEvolutionInfo[index] = info;
                }
            }
        }

        // collection sets : each evolution chain becomes one set
        int setId = 1;
        foreach (MinimonInfo minimon in lstMinimon)
        {
            int id = minimon.id;
            if (id > 2 && !hasPrevMinimon(id) && minimon.setId == 0 && minimon.isSuper == 0)
            {
                if (_dicEvolutionInfo.ContainsKey(id))
                {
                    int next = id;
                    while (_dicMinimonInfo.ContainsKey(next))
                    {
                        _dicMinimonInfo[next].setId = setId;
                        if (_dicEvolutionInfo.ContainsKey(next))
                        {
                            next = _dicEvolutionInfo[next].nextMinimonID;
                        }
                        else
                        {
                            next = 0;
                        }
                    }
                }
                else
                {
                    _dicMinimonInfo[id].setId = setId;
                }

                CollectionInfo collection = new CollectionInfo(setId);
                _dicCollectionInfo[setId] = collection;
                setId++;
            }
        }
        lstMinimon.Clear();

        // item
        if (dictMaster.TryGetValue("item", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                ItemInfo info = new ItemInfo();
                info.id = Convert.ToInt32(key);
                info.strType = item["M_Item_Type"].ToString();
                info.param1 = Convert.ToInt32(item["M_Param1_Value"]);
                info.param2 = Convert.ToInt32(item["M_Param2_Value"]);
                info.strKey = item.ContainsKey("M_Item_Key") ? item["M_Item_Key"].ToString() : string.Empty;
                _dicItemInfo[info.id] = info;
                Logger.Log(string.Format("id : {0}, type {1}, param1 : {2}, param2 : {3}, strkey : {4}", info.id, info.strType, info.param1, info.param2, info.strKey));
            }
        }

        // rival
        if (dictMaster.TryGetValue("rival", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                RivalInfo info = new RivalInfo();
                info.id = Convert.ToInt32(key);
                info.strName = item["M_Rival_Name"].ToString();
                info.strImageName = item["M_Rival_Image"].ToString();
                Logger.Log("nfo.id = " + info.id + ", info.strName = " + info.strName + ", info.strImageName = " + info.strImageName);
                _dicRivalInfo[info.id] = info;
            }
        }

        // reward
        if (dictMaster.TryGetValue("reward", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int index = Convert.ToInt32(key);
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                RewardInfo info = new RewardInfo();
                info.id = index;
                info.strType = item["M_Reward_Type"].ToString();
                info.itemType = Convert.ToInt32(item["M_Reward_Value"]);
                info.strKey = item["M_Reward_Key"].ToString();
                _dicRewardInfo[index] = info;
                Logger.Log("key = " + index + ", strType = " + info.strType + ", itemType = " + info.itemType + ", strKey = " + info.strKey);
            }
        }

        // price by product id
        Dictionary<string, string> dictPrice = new Dictionary<string, string>();
        if (dictMaster.TryGetValue("price", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            if (LPLocalization.LPLanguage == SystemLanguage.Japanese)
            {
                foreach (string key in dict.Keys)
                {
                    Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                    dictPrice[key] = item["M_Japan"].ToString();
                }
            }
            else
            {
                foreach (string key in dict.Keys)
                {
                    Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                    dictPrice[key] = item["M_USA"].ToString();
                }
            }
        }

        // ruby
        if (dictMaster.TryGetValue("ruby", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int goodsID = Convert.ToInt32(key);
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                RubyInfo info = new RubyInfo();
                info.goodsID = goodsID;
                info.strCategory = item["M_Category"].ToString();
                info.strProductID = item["M_Android"].ToString();
                if (dictPrice.ContainsKey(info.strProductID))
                {
                    info.price = float.Parse(dictPrice[info.strProductID].ToString());
                }
                else
                {
                    Logger.LogError("RubyInfo is Invalid");
                }
                info.ruby = Convert.ToInt32(item["M_Price"]);
                info.bonus = Convert.ToInt32(item["M_Bonus"]);
                info.ratio = Convert.ToInt32(item["M_Ratio"]);
                _dicRubyInfo[goodsID] = info;
                Logger.Log("goodsID = " + info.goodsID + ", strCategory = " + info.strCategory + ", strProductID = " + info.strProductID + ", info.strPrice = " + info.price);
            }
        }

        // gacha
        if (dictMaster.TryGetValue("gacha", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int index = Convert.ToInt32(key);
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                if (item != null)
                {
                    GachaInfo info = new GachaInfo(index, item);
                    _dicGachaInfo[index] = info;
                }
            }
        }

        // ingredient
        if (dictMaster.TryGetValue("ingredient", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int index = Convert.ToInt32(key);
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                if (item != null)
                {
                    IngredientInfo info = new IngredientInfo(index, item);
                    _dicIngredientInfo[index] = info;
                }
            }
        }

        // evolution_cost
        if (dictMaster.TryGetValue("evolution_cost", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int grade = Convert.ToInt32(key);
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                if (item != null)
                {
                    EvolutionCostInfo info = new EvolutionCostInfo(grade, item);
                    _dicEvolutionCostInfo[grade] = info;
                }
            }
        }

        // treasure
        if (dictMaster.TryGetValue("treasure", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int index = Convert.ToInt32(key);
                Logger.Log("index : " + index);
                List<System.Object> lst = (List<System.Object>)dict[key];
                if (lst != null)
                {
                    foreach (System.Object itemObj in lst)
                    {
                        Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)itemObj;
                        if (item.ContainsKey("id"))
                        {
                            if (!_dicTreasureBoxInfo.ContainsKey(index))
                            {
                                _dicTreasureBoxInfo[index] = new List<int>();
                            }
                            int id = Convert.ToInt32(item["id"]);
                            _dicTreasureBoxInfo[index].Add(id);
                            Logger.Log("id = " + id);
                        }
                    }
                }
            }
        }

        // island
        if (dictMaster.TryGetValue("island", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string key in dict.Keys)
            {
                int index = Convert.ToInt32(key);
                Logger.Log("index : " + index);
                Dictionary<string, System.Object> item = (Dictionary<string, System.Object>)dict[key];
                if (item != null)
                {
                    IslandInfo info = new IslandInfo(index, item);
                    _dictIslandInfo[index] = info;
                    Logger.Log("index : " + index);
                }
            }
        }

        // virtual users
        if (dictMaster.TryGetValue("virtual", out obj))
        {
            Dictionary<string, System.Object> dict = (Dictionary<string, System.Object>)obj;
            foreach (string mid in dict.Keys)
            {
                LPUser user = new LPUser();
                user._mid = mid;
                user._photo = dict[mid].ToString();
                _dicVirtualUserInfo.Add(mid, user);
            }
        }

        GC.Collect();
    }

    public string SerializeSkillInfo(Dictionary<long, SkillInfo> dict)
    {
        if (dict == null || dict.Count == 0)
        {
            return string.Empty;
        }

        Dictionary<string, System.Object> dictSkill = new Dictionary<string, System.Object>();
        foreach (long key in dict.Keys)
        {
            SkillInfo info = dict[key];
            dictSkill[info.id.ToString()] = info.Save();
        }

        return Json.Serialize(dictSkill);
    }

    public void InitTextData()
    {
        Logger.Log("InitTextData");
        UpdateGameInfo();
        UpdateSkillInfo();
    }

    #endregion Skill

    // MinimonInfo
    public class MinimonInfo
    {
        public bool bGet;
        public bool bEquip;
        public bool bCanGet;
        public bool bChanceup;
        
        public bool bAlreadyNotified = false;
        
        public int isSuper;
        public int isNextMax;
        public int isLimited;
        public int isNew;
        public int id;
        public int setId;
        public int type;
        public int grade;
        public int stackCount;
        public int productIndex;
        public int rewardId;
        public int rewardCount;
        public List<SkillInfo> skills = new List<SkillInfo>();
        public double productTime;
        public double lastProductTime;
        public double expireTime;
        
        // Evolution
        public bool bMax;
        public bool bCanEvolve;
        public bool bHasIngredients;
        public int notEnoughStackCount;
        public string name;
        public string prefabName;

        public MinimonInfo()
        {

        }
        
        public MinimonInfo(MinimonInfo info)
        {
            this.bCanGet = info.bCanGet;
            this.grade = info.grade;
            this.id = info.id;
            this.setId = info.setId;
            this.isLimited = info.isLimited;
            this.isNew = info.isNew;
            this.isSuper = info.isSuper;
            this.isNextMax = info.isNextMax;
            this.bMax = info.bMax;
            this.bCanEvolve = info.bCanEvolve;
            this.bHasIngredients = info.bHasIngredients;
            this.notEnoughStackCount = info.notEnoughStackCount;
            this.name = info.name;
            this.prefabName = info.prefabName;
            this.type = info.type;
            this.rewardId = info.rewardId;
            this.rewardCount = info.rewardCount;
            this.skills.Clear();
            this.skills.AddRange(info.skills);
        }

        public string GetName()
        {
            return Localization.Get(name);
        }
        
        public SkillInfo GetSkillInfo(int id)
        {
            if (skills.Count == 0)
            {
                return null;
            }
            
            foreach (SkillInfo info in skills)
            {
                if (info.id == id)
                {
                    return info;
                }
            }
            
            return null;
        }
        
        public string GetBonusDesc()
        {
            string desc = string.Empty;
            foreach (SkillInfo info in skills)
            {
                if (info.type == 1)
                {
                    desc = info.description;
                    break;
                }
            }
            
            return string.IsNullOrEmpty(desc) ? Localization.Get("lb_skill_empty") : desc;
        }
        
        public string GetComment()
        {
            
            foreach (SkillInfo info in skills)
            {
                if (info.type != 1)
                {
                    return info.comment;
                }
            }
            
            return string.Empty;
        }
        
        
        public int GetBonusRatio()
        {
            foreach (SkillInfo info in skills)
            {
                if (info.type == 1)
                {
                    return info.cnt;
                }
            }
            
            return 0;
        }
        
        public string GetFirstSkillDesc(MinimonDescType descType = MinimonDescType.Normal)
        {
            string desc = string.Empty;
            foreach (SkillInfo info in skills)
            {
                if (info.type != 1)
                {
                    switch (descType)
                    {
                        case MinimonDescType.Normal:
                            desc = info.description;
                            break;
                        case MinimonDescType.Gacha:
                            desc = info.gachaDescription;
                            break;
                        case MinimonDescType.Friend:
                            desc = info.friendDescription;
                            break;
                    }
                    
                    break;
                }
            }
            
            return string.IsNullOrEmpty(desc) ? Localization.Get("lb_skill_empty") : desc;
        }
        
        public void UpdateEvolutionInfo()
        {
            int stackCount = 0;
            if (isNextMax > 0)
            {
                stackCount = this.stackCount + LPGameData.instance.GetSuperBrownCountByGrade(grade);
            }
            else
            {
                stackCount = LPGameData.instance.GetMinimonCountByGrade(grade);
            }
            
            if (stackCount <= grade)
            {
                notEnoughStackCount = grade - stackCount + 1;
            }
            else
            {
                notEnoughStackCount = 0;
            }

            EvolutionInfo evolutionInfo = LPGameData.instance.GetEvolutionInfo(id);
            if (evolutionInfo != null)
            {
                bCanEvolve = bGet && notEnoughStackCount == 0 && !bMax && isSuper == 0;
                bHasIngredients = evolutionInfo.HasIngredients();
            }
            else
            {
                bCanEvolve = false;
                notEnoughStackCount = 0;
            }
        }
    }

    public void UpdateMinimonInfo(RES_V230_MinimonDeckSync msg)
    {
        bool hasProduct = false;
        foreach (int key in _dicMinimonInfo.Keys)
        {
            _dicMinimonInfo[key].bEquip = false;
            _dicMinimonInfo[key].bGet = false;
            _dicMinimonInfo[key].stackCount = 0;
        }

        if (msg.minimons.Count > 0)
        {
            Logger.Log("equippedMinimonId = " + msg.equippedMinimonId);
            foreach (XDRMinimon item in msg.minimons)
            {
                Logger.Log("item.minimonDescriptorId = " + item.minimonDescriptorId + ", stackCount = " + item.stackCount + ", lastSkillActivated = " + item.lastSkillActivated);
                if (_dicMinimonInfo.ContainsKey(item.minimonDescriptorId))
                {
                    MinimonInfo info = _dicMinimonInfo[item.minimonDescriptorId];
                    info.bEquip = msg.equippedMinimonId > 0 ? item.minimonDescriptorId == msg.equippedMinimonId : false;
                    info.bGet = true;
                    info.stackCount = item.stackCount;
                    info.lastProductTime = item.lastSkillActivated;
                    info.expireTime = item.expireDate;
                    Logger.Log("got " + info.name);

                    if (info.id >= 3 && info.bGet && info.productIndex > 0)
                    {
                        double remainTime = item.lastSkillActivated + info.productTime - LPCommon.instance.curTime;
                        if (remainTime <= 0)
                        {
                            Logger.Log("************ MinimonID = " + item.minimonDescriptorId);
                            hasProduct = true;
                        }
                    }
                }
            }
        }
        else
        {
            Logger.Log("************************** msg.mimimons.Count is zero!!!");
        }

        if (NewLobbyControl.instance != null)
        {
            NewLobbyControl.instance.CheckNextProduct();
        }

        if (LobbyUIControl.instance != null)
        {
            LobbyUIControl.instance.hasMinimonProduct = hasProduct;
            LobbyUIControl.instance.UpdateEquippedMinimon();
        }
    }

    public void UpdateHasProduct()
    {
        Logger.Log("UpdateHasProduct");
        bool hasProduct = false;
        foreach (int key in _dicMinimonInfo.Keys)
        {
            if (key < 3)
            {
                continue;
            }

            MinimonInfo info = _dicMinimonInfo[key];
            if (info.productTime > 0 && info.bGet)
            {
                double remainTime = info.lastProductTime + info.productTime - LPCommon.instance.curTime;
                if (remainTime < 1000)
                {
                    hasProduct = true;
                    Logger.Log(string.Format("{0} has a product", info.GetName()));
                }
            }
        }

        LobbyUIControl.instance.hasMinimonProduct = hasProduct;
    }

    public ItemInfo GetItemInfo(int index)
    {
        if (_dicItemInfo.Count == 0)
        {
            return null;
        }

        return _dicItemInfo.ContainsKey(index) ? _dicItemInfo[index] : null;
    }

    public string GetRivalName(int index)
    {
        if (_dicRivalInfo.Count == 0)
        {
            return string.Empty;
        }

        return _dicRivalInfo.ContainsKey(index) ? Localization.Get(_dicRivalInfo[index].strName) : string.Empty;
    }

    public string GetRivalSpriteName(int index)
    {
        if (_dicRivalInfo.Count == 0)
        {
            return string.Empty;
        }

        return _dicRivalInfo.ContainsKey(index) ? _dicRivalInfo[index].strImageName : string.Empty;
    }

    public void UpdateMinimonSimpleInfo(RES_V230_LobbyMinimonSimpleInfo msg)
    {
        foreach (string mid in _dicFriendsInfo.Keys)
        {
            _dicFriendsInfo[mid]._minimonID = 0;
        }

        foreach (string mid in msg.mapMinimonInfo.Keys)
        {
            if (_dicFriendsInfo.ContainsKey(mid))
            {
                _dicFriendsInfo[mid]._minimonID = msg.mapMinimonInfo[mid];
            }
        }
    }

    public void UpdateMinimonPossibilityInfo(RES_V230_MinimonPossibilityInfo msg)
    {
        foreach (int key in _dicMinimonInfo.Keys)
        {
            _dicMinimonInfo[key].bCanGet = false;
        }

        foreach (int key in msg.mapPossibility.Keys)
        {
            if (_dicMinimonInfo.ContainsKey(key))
            {
                _dicMinimonInfo[key].bCanGet = msg.mapPossibility[key];
            }
        }
    }

    public void UpdateProductTime(RES_V220_MinimonProductionSkillUse msg)
    {
        _dicMinimonInfo[msg.minimonDescId].lastProductTime = msg.lastSkillUseTime;
        UpdateHasProduct();
    }

    public void SetEquipMinimon(int index)
    {
        foreach (int key in _dicMinimonInfo.Keys)
        {
            _dicMinimonInfo[key].bEquip = index == key;
        }

        if (LobbyUIControl.instance != null)
        {
            LobbyUIControl.instance.UpdateEquippedMinimon();
        }
    }

    public void UpdateEquipMinimon(RES_V230_EquipMinimon msg)
    {
        Logger.Log("UpdateEquipMinimon : " + msg.minimonDescId);
        foreach (int key in _dicMinimonInfo.Keys)
        {
            _dicMinimonInfo[key].bEquip = msg.minimonDescId == key;
        }

        if (LobbyUIControl.instance != null)
        {
            LobbyUIControl.instance.UpdateEquippedMinimon();
        }
    }

    public void UpdateUnequipMinimon(RES_V230_UnequipMinimon msg)
    {
        Logger.Log("UpdateUnequipMinimon : " + msg.minimonDescId);
        foreach (int key in _dicMinimonInfo.Keys)
        {
            _dicMinimonInfo[key].bEquip = false;
        }

        if (LobbyUIControl.instance != null)
        {
            LobbyUIControl.instance.UpdateEquippedMinimon();
        }
    }

    public MinimonInfo GetEquippedMinimon()
    {
        foreach (int key in _dicMinimonInfo.Keys)
        {
            if (_dicMinimonInfo[key].bEquip)
            {
                return _dicMinimonInfo[key];
            }
        }
        return null;
    }

    public string GetEquippedMinimonName()
    {
        MinimonInfo info = GetEquippedMinimon();
        return info != null ? Localization.Get(info.name) : string.Empty;
    }

    public List<SkillInfo> GetEquippedMinimonSkill()
    {
        MinimonInfo info = GetEquippedMinimon();
        if (info != null)
        {
            return info.skills;
        }
        return null;
    }

    public MinimonInfo GetMinimon(int index)
    {
        if (_dicMinimonInfo.ContainsKey(index))
        {
            return _dicMinimonInfo[index];
        }
        return null;
    }

    public List<MinimonInfo> GetMinimonSet(int index)
    {
        List<MinimonInfo> lst = new List<MinimonInfo>();
        foreach (int key in _dicMinimonInfo.Keys)
        {
            MinimonInfo info = _dicMinimonInfo[key];
            if (info != null && info.setId == index)
            {
                lst.Add(info);
            }
        }
        return lst;
    }

    public List<System.Object> GetMinimonStatus()
    {
        List<System.Object> lst = new List<System.Object>();
        foreach (int key in _dicMinimonInfo.Keys)
        {
            if (_dicMinimonInfo[key].bGet)
            {
                Dictionary<string, System.Object> status = new Dictionary<string, System.Object>();
                status["L_CID"] = _dicMinimonInfo[key].name;
                status["L_STATUS"] = _dicMinimonInfo[key].bEquip ? 1 : 2;
                lst.Add(status);
            }
        }
        return lst;
    }

    public void UpdateCompetitionPeriod(string period)
    {
        Logger.Log("UpdateCompetitionPeriod : " + period);
        if (period == string.Empty)
        {
            Logger.Log("Period is empty.");
            return;
        }

        string[] arrPeriod = period.Split(',');
        if (arrPeriod.Length < 2)
        {
            Logger.Log("SnoopyEventPeriod is wrong. : " + period);
            return;
        }

        competitionStartStamp = Convert.ToInt64(arrPeriod[0]);
        competitionEndStamp = Convert.ToInt64(arrPeriod[1]);
    }

    public void UpdateMinimonPeriod(string period)
    {
        if (period == string.Empty)
        {
            Logger.Log("Period is empty.");
            return;
        }

        string[] arrPeriod = period.Split(',');
        if (arrPeriod.Length < 3)
        {
            Logger.Log("SnoopyEventPeriod is wrong. : " + period);
            return;
        }
    }

    // Shortest remaining time until an owned minimon produces, -1 if none
    public double GetNextProductTime()
    {
        double nextTime = -1;
        foreach (int key in _dicMinimonInfo.Keys)
        {
            MinimonInfo info = _dicMinimonInfo[key];
            if (!info.bGet || info.productTime <= 0 || info.expireTime < LPCommon.instance.curTime)
            {
                continue;
            }

            double remainTime = info.lastProductTime + info.productTime - LPCommon.instance.curTime;
            if (nextTime == -1)
            {
                nextTime = remainTime > 0 ? remainTime : 0;
            }
            else
            {
                nextTime = remainTime > nextTime ? nextTime : (remainTime > 0 ? remainTime : 0);
            }
        }
        return nextTime;
    }
    
    // RivalInfo
    public class RivalInfo
    {
        public int id;
        public string strName;
        public string strImageName;
        
        public RivalInfo()
        {
        }
    }
    
    // RewardInfo
    public class RewardInfo
    {
        public int id;
        public string strType;
        public int itemType;
        public string strKey;
        
        public RewardInfo()
        {
        }
    }
    
    // ItemInfo
    public enum TreasureBoxGrade : int
    {
        START = 10001,
        Platinum = 10001,
        Gold = 10002,
        Silver = 10003,
        Bronze = 10004,
        Stone = 10005,
        Wood = 10006,
        END = 10006,
    }
    
    public class ItemInfo
    {
        public int id;
        public string strType;
        public int param1;
        public int param2;
        public string strKey;
        
        public ItemInfo()
        {
            
        }
    }
    
    // Mail event type (MAILINFO_V160.nEventType)
    public enum EventType : int
    {
        Tutorial = 1,
        Retention,
        Review,
        RankingReward,
        FriendInvite,
        Coupon,
        RetentionWakeup,
    }
    
    // Minimon Descriptor
    public enum MinimonDescType : int
    {
        Normal,
        Gacha,
        Friend,
    }
    
    #region Gacha

    public class GachaInfo
    {
        public int _type;
        public int _id;
        public int _coin;
        public int _ruby;

        public GachaInfo(int type, Dictionary<string, System.Object> dict)
        {
            _type = type;
            
            System.Object obj = null;
            if (dict.TryGetValue("gatcha_id", out obj))
            {
                _id = Convert.ToInt32(obj);
            }

            if (dict.TryGetValue("need_coin", out obj)) // coin
            {
                _coin = Convert.ToInt32(obj);
            }

            if (dict.TryGetValue("need_ruby", out obj)) // ruby
            {
                _ruby = Convert.ToInt32(obj);

            }

            Logger.Log("_coin = " + _coin + ", _ruby = " + _ruby );
        }
    }

    #endregion Gacha

    // grade size tye
    public enum GradeSize : int
    {
        Small,
        Medium,
        Large,
    }
    
    public bool SetMinimonGrade(int minimonId, UISprite sprite, GradeSize size = GradeSize.Medium )
    {
        if (sprite == null)
        {
            return false;
        }
        
        if (_dicMinimonInfo.ContainsKey(minimonId))
        {
            sprite.gameObject.SetActive(true);
            
            switch (_dicMinimonInfo[minimonId].grade)
            {
                case 1:
                    sprite.spriteName = size == GradeSize.Small ? "Minimon_GradeStar_1_S" : size == GradeSize.Large ? "Minimon_GradeStar_1_L" : "Minimon_GradeStar";
                    break;
                case 2:
                    sprite.spriteName = size == GradeSize.Small ? "Minimon_GradeStar_2_S" : size == GradeSize.Large ? "Minimon_GradeStar_2_L" : "Minimon_GradeStar_2";
                    break;
                case 3:
                    sprite.spriteName = size == GradeSize.Small ? "Minimon_GradeStar_3_S" : size == GradeSize.Large ? "Minimon_GradeStar_3_L" : "Minimon_GradeStar_3";
                    break;
                case 4:
                    sprite.spriteName = size == GradeSize.Small ? "Minimon_GradeStar_4_S" : size == GradeSize.Large ? "Minimon_GradeStar_4_L" : "Minimon_GradeStar_4";
                    break;
                case 5:
                    sprite.spriteName = size == GradeSize.Small ? "Minimon_GradeStar_5_S" : size == GradeSize.Large ? "Minimon_GradeStar_5_L" : "Minimon_GradeStar_5";
                    break;
            }
            
            sprite.MakePixelPerfect();
            
            return true;
        }
        else
        {
            sprite.gameObject.SetActive(false);
            
            return false;
        }
    }

    public bool SetIngredientGrade(int ingredientId, UISprite sprite, GradeSize size = GradeSize.Medium)
    {
        if (sprite == null)
        {
            return false;
        }

        if (_dicIngredientInfo.ContainsKey(ingredientId))
        {
            sprite.gameObject.SetActive(true);

            switch (_dicIngredientInfo[ingredientId].grade)
            {
                case 1:
                    sprite.spriteName = size == GradeSize.Small ? "Minimon_GradeStar_1_S" : size == GradeSize.Large ? "Minimon_GradeStar_1_L" : "Minimon_GradeStar";
                    break;
                case 2:
                    sprite.spriteName = size == GradeSize.Small ? "Minimon_GradeStar_2_S" : size == GradeSize.Large ? "Minimon_GradeStar_2_L" : "Minimon_GradeStar_2";
                    break;
                case 3:
                    sprite.spriteName = size == GradeSize.Small ? "Minimon_GradeStar_3_S" : size == GradeSize.Large ? "Minimon_GradeStar_3_L" : "Minimon_GradeStar_3";
                    break;
                case 4:
                    sprite.spriteName = size == GradeSize.Small ? "Minimon_GradeStar_4_S" : size == GradeSize.Large ? "Minimon_GradeStar_4_L" : "Minimon_GradeStar_4";
                    break;
                case 5:
                    sprite.spriteName = size == GradeSize.Small ? "Minimon_GradeStar_5_S" : size == GradeSize.Large ? "Minimon_GradeStar_5_L" : "Minimon_GradeStar_5";
                    break;
            }

            sprite.MakePixelPerfect();

            return true;
        }
        else
        {
            sprite.gameObject.SetActive(false);

            return false;
        }
    }

    public bool SetRewardGrade(int rewardtype, UISprite sprite, GradeSize size = GradeSize.Medium)
    {
        if (sprite == null)
        {
            return false;
        }

        if (_dicRewardInfo.ContainsKey(rewardtype))
        {
            RewardInfo info = _dicRewardInfo[rewardtype];
            if (info.strType == "Minimon")
            {
                return SetMinimonGrade(info.itemType, sprite, size);
            }
            else if (info.strType == "Ingredients")
            {
                return SetIngredientGrade(info.itemType, sprite, size);
            }
            else
            {
                sprite.gameObject.SetActive(false);
            }
        }

        return false;
    }

    public string GetRewardStrType(uint rewadType)
    {
        RewardInfo info = GetRewardInfo(rewadType);
        return (info != null) ? (info.strType) : string.Empty;
    }

    public bool isRuby(uint rewadType)
    {
        string strType = GetRewardStrType(rewadType);
        return (strType == "Ruby");
    }

    public bool isFriendCoin(uint rewadType)
    {
        string strType = GetRewardStrType(rewadType);
        return (strType == "FriendCoin");
    }

    public bool isHeart(uint rewadType)
    {
        string strType = GetRewardStrType(rewadType);
        return (strType == "Heart");
    }

    public bool isTreasureCoin(uint rewadType)
    {
        string strType = GetRewardStrType(rewadType);
        return (strType == "TreasureCoin");
    }
    
    public string GetRewardStrType(int rewardtype)
    {
        if (_dicRewardInfo.ContainsKey(rewardtype))
        {
            RewardInfo info = _dicRewardInfo[rewardtype];
            if (info != null)
            {
                return info.strType;
            }
        }
        return string.Empty;
    }
    
    public int GetRewardItemType(int rewardtype)
    {
        if (_dicRewardInfo.ContainsKey(rewardtype))
        {
            RewardInfo info = _dicRewardInfo[rewardtype];
            if (info != null)
            {
                return info.itemType;
            }
        }
        return (int)-1;
    }
    
    public string GetRewardStrKey(int rewardtype)
    {
        if (_dicRewardInfo.ContainsKey(rewardtype))
        {
            RewardInfo info = _dicRewardInfo[rewardtype];
            if (info != null)
            {
                return info.strKey;
            }
        }
        return string.Empty;
    }
    
    public string GetSlingshotRewardItemKey()
    {
        ItemInfo info = GetItemInfo((int)ItemType.IT_SLINGSHOT);
        return (info != null) ? info.strKey : string.Empty;
    }
    
    public bool SetRewardTexture(int rewardtype, UITexture texture, bool isSmallSize = false)
    {
        Logger.Log("rewardtype  : " + rewardtype);
        if (_dicRewardInfo.ContainsKey(rewardtype))
        {
            RewardInfo info = _dicRewardInfo[rewardtype];
            
            Logger.Log("strType : " + info.strType + ", info.itemType : " + info.itemType);
            if (info.strType == "Ruby")
            {
                texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Ruby_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Ruby_M") as Texture2D;
                
                texture.MakePixelPerfect();
                return true;
            }
            else if (info.strType == "Heart")
            {
                texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Heart_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Heart_M") as Texture2D;
                texture.MakePixelPerfect();
                return true;
            }
            else if (info.strType == "FriendCoin")
            {
                
                texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Friendcoin_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_FriendCoin_M") as Texture2D;
                
                texture.MakePixelPerfect();
                return true;
            }
            else if (info.strType == "TreasureCoin")
            {

                texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_TreasureIslandTicket_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_TreasureIslandTicket_M") as Texture2D;
                
                texture.MakePixelPerfect();
                return true;
            }
            else if (info.strType == "Buff")
            {
                switch(info.itemType)
                {
                    case 2001:
                        texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Heart1h_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Heart1h_M") as Texture2D;
                        break;
                    case 3001:
                        texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Buffmove1h_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Buffmove1h_M") as Texture2D;
                        break;
                }

                texture.MakePixelPerfect();

                return false;
            }
            else if (info.strType == "Minimon")
            {
                texture.mainTexture = GetMinimonTexture(string.Format("m_{0:000}_Ranking", info.itemType));
                texture.MakePixelPerfect();
                if (isSmallSize)
                {
                    texture.transform.localScale = Vector3.one * 0.7f;
                }

                return false;
            }
            else if (info.strType == "Sticker")
            {
                Texture2D tex = null;
                if (info.itemType == 6457)
                {
                    tex = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "item_StickerIcon") as Texture2D;
                }

                if (tex != null)
                {
                    texture.mainTexture = tex;
                    texture.MakePixelPerfect();
                    if (!isSmallSize)
                    {
                        texture.transform.localScale = Vector3.one * 1.5f;
                    }
                }
                else
                {
                    texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Line_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Line_M") as Texture2D;
                    texture.MakePixelPerfect();
                }
                
                return false;
            }
            else if (info.strType == "GatchaTicket")
            {
                if (isSmallSize) {
                    if (info.itemType == 2) {
                        texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_RubyGachaCoupon_S") as Texture2D;
                    } else if (info.itemType == 1) {
                        texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_CoinGachaCoupon_S") as Texture2D;
                    }
                } else {
                    if (info.itemType == 2) {
                        texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_RubyGachaCoupon_M") as Texture2D;
                    } else if (info.itemType == 1) {
                        texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_CoinGachaCoupon_M") as Texture2D;
                    }
                }
                
                texture.MakePixelPerfect();
                return true;
            }
            else if (info.strType == "Ingredients")
            {
                if (_dicIngredientInfo.ContainsKey(info.itemType)) {
                    texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, _dicIngredientInfo[info.itemType].strImage + "_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, _dicIngredientInfo[info.itemType].strImage + "_M") as Texture2D;
                }

                texture.MakePixelPerfect();
                return true;
            }
            else if (info.itemType >= 34 && info.itemType <= 39)
            {
                int gradeGold = -1;
                switch (info.itemType)
                {
                    case 34:
                        gradeGold = 6;
                        break;
                    case 35:
                        gradeGold = 5;
                        break;
                    case 36:
                        gradeGold = 4;
                        break;
                    case 37:
                        gradeGold = 3;
                        break;
                    case 38:
                        gradeGold = 2;
                        break;
                    case 39:
                        gradeGold = 1;
                        break;
                    default:
                        gradeGold = 1;
                        break;
                }
                texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, string.Format("TeasureIsland_Box_{0:000}_s", gradeGold)) as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, string.Format("TeasureIsland_Box_{0:000}_m", gradeGold)) as Texture2D;
                
                texture.MakePixelPerfect();
                return true;
            }
            else if (info.strType == "Island")
            {
                texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_TreasurMap_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_TreasurMap_M") as Texture2D;
                
                texture.MakePixelPerfect();
                
                return false;
            }
            else
            {
                switch (info.itemType)
                {
                    case 1:
                        texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Move3_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Move3_M") as Texture2D;
                        
                        texture.MakePixelPerfect();
                        break;
                    case 2:
                        texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Move5_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Move5_M") as Texture2D;
                        
                        texture.MakePixelPerfect();
                        break;
                    case 3:
                        texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Rainbowball_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Rainbowball_M") as Texture2D;
                        
                        texture.MakePixelPerfect();
                        break;
                    case 4:
                        texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Mixball_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Mixball_M") as Texture2D;
                        
                        texture.MakePixelPerfect();
                        break;
                    case 5:
                        texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Hammer_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Hammer_M") as Texture2D;
                        
                        texture.MakePixelPerfect();
                        break;
                    case 6:
                        texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Refresh_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Refresh_M") as Texture2D;
                        
                        texture.MakePixelPerfect();
                        break;
                    case 7:
                        texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Magicstick_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Magicstick_M") as Texture2D;
                        
                        texture.MakePixelPerfect();
                        break;
                    case 12:
                        texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Magicglove_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Magicglove_M") as Texture2D;
                        
                        texture.MakePixelPerfect();
                        break;
                    case 13:
                        texture.mainTexture = isSmallSize ? LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Bombswitch_S") as Texture2D : LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "Item_Bombswitch_M") as Texture2D;
                        
                        texture.MakePixelPerfect();
                        break;
                }

                return true;
            }
        }
        return false;
    }

    public bool SetOvenTexture(int rewardtype, UITexture texture)
    {
        Logger.Log("rewardtype  : " + rewardtype);
        if (_dicRewardInfo.ContainsKey(rewardtype))
        {
            RewardInfo info = _dicRewardInfo[rewardtype];
            
            Logger.Log("strType : " + info.strType + ", info.itemType : " + info.itemType);
            if (info.strType == "Ruby")
            {
                texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "oven_result_item07") as Texture2D;
                
                texture.MakePixelPerfect();
                return true;
            }
            else if (info.strType == "Heart")
            {
                texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "oven_result_item08") as Texture2D;
                
                texture.MakePixelPerfect();
                return true;
            }
            else if (info.strType == "TreasureCoin")
            {
                texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "oven_result_TreasureIslandTicket") as Texture2D;
                
                texture.MakePixelPerfect();
                return true;
            }
            else
            {
                switch (info.itemType)
                {
                    case 1:
                        texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "oven_result_item05") as Texture2D;
                        texture.MakePixelPerfect();
                        break;
                    case 2:
                        texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "oven_result_item09") as Texture2D;
                        texture.MakePixelPerfect();
                        break;
                    case 3:
                        texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "oven_result_item04") as Texture2D;
                        texture.MakePixelPerfect();
                        break;
                    case 4:
                        texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "oven_result_item06") as Texture2D;
                        texture.MakePixelPerfect();
                        break;
                    case 5:
                        texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "oven_result_item01") as Texture2D;
                        texture.MakePixelPerfect();
                        break;
                    case 6:
                        texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "oven_result_item03") as Texture2D;
                        texture.MakePixelPerfect();
                        break;
                    case 7:
                        texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "oven_result_item02") as Texture2D;
                        texture.MakePixelPerfect();
                        break;
                    case 12:
                        texture.mainTexture = LPDownload.instance.Load(LPDownload.eResourceType.ICONDATA, "oven_result_item10") as Texture2D;
                        texture.MakePixelPerfect();
                        break;
                    case 13:
                        texture.mainTexture = null;
                        break;
                    default:
                        texture.mainTexture = null;
                        break;
                }
            }
        }
        return false;
    }
    
    public Texture2D GetMinimonTexture(string name)
    {
        var tex = LPDownload.instance.Load(LPDownload.eResourceType.MINIMON_IMAGEDATA, name) as Texture2D;
        if (tex == null)        
        {
            tex = LPDownload.instance.Load(LPDownload.eResourceType.MINIMON_IMAGEDATA, string.Format("m_000_{0}", name.Substring(6))) as Texture2D;
        }
        return tex;
    }
    
    public string GetRewardDescID(uint rewardType)
    {
        if (_dicRewardInfo.ContainsKey((int)rewardType))
        {
            RewardInfo info = _dicRewardInfo[(int)rewardType];
            if (info != null)
            {
                return info.strKey;
            }
        }
        return string.Empty;
    }
    
    public string GetRewardName(uint rewardType)
    {
        if (_dicRewardInfo.ContainsKey((int)rewardType))
        {
            RewardInfo info = _dicRewardInfo[(int)rewardType];
            if (info != null)
            {
                return Localization.Get(info.strKey);
            }
        }
        return string.Empty;
    }
    
    public RewardInfo GetRewardInfo(uint rewardType)
    {
        if (_dicRewardInfo.ContainsKey((int)rewardType))
        {
            RewardInfo info = _dicRewardInfo[(int)rewardType];
            if (info != null)
            {
                return info;
            }
        }
        return null;
    }
    
    public bool CheckRewardType(string type, int rewardType)
    {
        if (_dicRewardInfo.ContainsKey((int)rewardType))
        {
            RewardInfo info = _dicRewardInfo[(int)rewardType];
            if (info != null && info.strType == type)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Get an item id for a given treasure box grade
    /// </summary>
    /// <param name="grade">Grade.</param>
    public ushort GetTreasureBoxItemId(TreasureBoxGrade grade)
    {
        foreach (KeyValuePair<int, ItemInfo> kv in _dicItemInfo)
        {
            ItemInfo itemInfo = kv.Value;

            if (string.Equals(itemInfo.strType, "Treasurebox") && itemInfo.param1 == (int) grade)
            {
                return (ushort)kv.Key;
            }
        }

        return INVALID_ITEM_ID;
    }

    public bool IsTreasureBoxItem(int itemId)
    {
        if (_dicItemInfo.ContainsKey(itemId))
        {
            return string.Equals(_dicItemInfo[itemId].strType, "Treasurebox");
        }

        return false;
    }
    
    /// <summary>
    /// Gets the remaining count of an item in the inventory.
    /// </summary>
    /// <returns>The remaining item count, 0 if the item is not in the inventory.</returns>
    /// <param name="itemId">Item id.</param>
    public uint GetInventoryItemCount(ushort itemId)
    {
        if (_dicInventory.ContainsKey(itemId))
        {
            return (uint)LPGameData.instance._dicInventory[itemId].nRemainCount;
        }

        return 0U;
    }
    
    #endregion Info Data
}
