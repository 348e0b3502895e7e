/*
 * Builds the objects of a kitchen level or mini-game from configuration. SetLevelConfig has to
 * come first, because it stores the level and common settings that CreateLevel and the Create
 * helpers read. CreateLevel records the prototype level item and the current location and lays two
 * background strips. It then creates spawners, delayed spawners, holders, preparers, the
 * wastebasket and interior items, one object per configured place. No created object is kept here;
 * each is only initialised.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneHelper : Singleton<SceneHelper>
{
    private LevelSettings m_lvl;
    /// <summary>
    /// Set by SetLevelConfig; most Create methods read it, so it must be set before they run.
    /// </summary>
    private CommonSettings m_common;   
    private LevelItem m_levelItem;
    /// <summary>
    /// Location index captured in CreateLevel and used by CreateInteriorItem to look up upgrade
    /// grades.
    /// </summary>
    private int m_curLocation;

    /// <summary>
    /// Collects every ingredient object registered under a food id as addin info, giving each image
    /// the common atlas if it has none yet. Returns null rather than an empty array when there are
    /// none.
    /// </summary>
    private FoodAddinInfo[] FindAddins(string id)
    {
        List<FoodAddinInfo> addins = new List<FoodAddinInfo>(8);

        foreach (KitchenIngredientObject ingredient in m_common.GetKitchenIngredientObjectsById(id))
        {
            // The atlas is set lazily, so an ingredient image already given one is not initialised
            // again.
            if (!ingredient.GetImage().HasAtlas())
            {
                ingredient.GetImage().Init(m_common.GetAtlas());
            }
            FoodAddinInfo ingInfo = new FoodAddinInfo(ingredient.GetId(), ingredient.GetImage(), ingredient.GetSound());
            addins.Add(ingInfo);
        }
        
        // Callers test for null, as CreateFoodItem does before SetAddins.
        return addins.Count > 0 ? addins.ToArray() : null;
    }

    public void CreateLevel()
    {
        GameManager gameManager = SingletonGameObject<GameManager>.Instance();
        m_levelItem = gameManager.GetProtoLevelItem();

        m_curLocation = SingletonGameObject<MainManager>.Instance().GetCurrentLocation();

        // create room
        KitchenItem room = new KitchenItem();
        // Positions are screen fractions: both strips are centred horizontally, and the second
        // sits half a screen lower than the first. They are drawn at depths 110 and 99.
        Vector2 pos1 = new Vector2(0.5f, 0.256018519f);
        Vector2 pos2 = new Vector2(0.5f, 0.756018519f);
        TextureAtlas atlas = m_common.GetBackgroundAtlas();
        room.Init(pos1, new Vector2(1920.0f, 553.0f), 110, false, true);
        SimpleImage image1 = new SimpleImage();
        image1.Init(atlas, "b_01");
        room.image = image1;

        KitchenItem bottom = new KitchenItem();
        bottom.Init(pos2, new Vector2(1920.0f, 527.0f), 99, false, true);
        SimpleImage image2 = new SimpleImage();
        image2.Init(atlas, "b_02");
        bottom.image = image2;
        
        foreach (SpawnerConfig sc in m_lvl.GetSpawners())
        {
            CreateSpawner(sc);
        }

        foreach (DelaySpawnerConfig sc in m_lvl.GetDelaySpawners())
        {
            CreateDelaySpawner(sc);
        }

        foreach (HolderConfig hc in m_lvl.GetHolders())
        {
            CreateHolder(hc);
        }

        foreach (PreparerConfig pc in m_lvl.GetPreparers())
        {
            CreatePreparer(pc);
        }

        CreateWastebasket(m_common.GetWastebasket());

        // The loop index is passed on because it selects the upgrade grade for that interior slot,
        // so reordering the config array changes which grade each item gets.
        for (int ixItem = 0; ixItem < m_common.GetInteriorItems().Length; ixItem++)
        {
            CreateInteriorItem(m_common.GetInteriorItems()[ixItem], ixItem);
        }
    }

    private void CreateSpawner(SpawnerConfig sc)
    {
        // The config is initialised with the common atlas once, then each place gets its own
        // Spawner sharing that config.
        sc.Init(m_common.GetAtlas());        
        
        for (int i = 0; i < sc.m_places.Length; i++)
        {
            Spawner spawner = new Spawner();
            Vector2 pos = sc.m_places[i].m_position;
            int depth = sc.m_places[i].m_depth;
            spawner.Init(pos, depth, sc);
        }
    }

    private void CreateDelaySpawner(DelaySpawnerConfig sc)
    {
        sc.Init(m_common.GetAtlas());        

        for (int i = 0; i < sc.m_places.Length; i++)
        {
            DelaySpawner spawner = new DelaySpawner();
            Vector2 pos = sc.m_places[i].m_position;
            int depth = sc.m_places[i].m_depth;
            spawner.Init(pos, depth, sc);
            // Of all the objects built here, only delayed spawners are handed to UpgradesManager
            // for autofill.
            UpgradesManager.Instance().AddSpawnerToAutofill(spawner);
        }
    }

    private void CreateHolder(HolderConfig hc)
    {
        for (int i = 0; i < hc.m_places.Length; i++)
        {
            Vector2 pos = hc.m_places[i].m_position;
            int depth = hc.m_places[i].m_depth;
            Holder holder = new Holder();
            // Holders get a zero size; the config supplies only places and an id.
            holder.Init(pos, Vector2.zero, depth, hc.m_id);
        }
    }

    private void CreatePreparer(PreparerConfig pc)
    {
        pc.Init(m_common.GetAtlas());
        
        for (int i = 0; i < pc.m_places.Length; i++)
        {
            Vector2 pos = pc.m_places[i].m_position;
            int depth = pc.m_places[i].m_depth;
            Preparer preparer = new Preparer();
            preparer.Init(pos, depth, pc);
        }
    }

    public FoodItem CreateFoodItem(string id, Vector2 pos, int depth)
    {
        // The waste cost and waste flag come from the item definition for this id and are passed
        // into Init.
        KitchenItemObject itemObject = m_common.GetKitchenItemObjectById(id);
        int wasteCost = itemObject.GetWastebasketCost();
        bool wasteReduction = itemObject.CanBeWasted();

        FoodItem foodItem = new FoodItem();
        FoodAddinInfo[] addins = FindAddins(id);
        if (addins != null)
        {
            foodItem.SetAddins(addins);
        }

        foodItem.Init(pos, depth, itemObject, wasteCost, wasteReduction);        
        return foodItem;
    }

    public void SetLevelConfig(LevelSettings levelSettings, CommonSettings common)
    {
        m_lvl = levelSettings;
        m_common = common;
    }

    private void CreateWastebasket(WastebasketConfig wc)
    {
        Wastebasket wastebasket = new Wastebasket();
        wc.Init(m_common.GetAtlas());
        wastebasket.Init(wc);
    }

    public void CreateCoins(Vector2 pos, int amount, int tips, int place)
    {
        CoinsConfig cc = m_common.GetCoinsConfig();
        CoinsItem coins = new CoinsItem();
        // Coins use a fixed depth of 80 and the common coins config; place is passed through so
        // that collecting them can notify CustomerManager.
        coins.Init(pos, 80, amount, tips, cc, place); 
    }

    public void CreateInteriorItem(InteriorItemConfig ic, int index)
    {
        // The grade is passed to ic.Init together with the atlas before GetImage is read for each
        // place.
        int upgrade = UpgradesManager.Instance().GetGrade(m_curLocation, index);        
        ic.Init(m_common.GetAtlas(), upgrade);

        for (int i = 0; i < ic.m_places.Length; i++)
        {
            KitchenItem item = new KitchenItem();
            Vector2 size = ic.GetImage().GetOriginalSize();
            // A scale of 0 leaves the original size; otherwise both sides scale, so an original
            // 200x100 with scale 1.5 becomes 300x150.
            if (ic.m_places[i].m_scale != 0)
            {
                size.x *= ic.m_places[i].m_scale;
                size.y *= ic.m_places[i].m_scale;
            }

            item.Init(ic.m_places[i].m_position, size, ic.m_places[i].m_depth, false);
            // Every place of one config gets the same image object from GetImage.
            item.image = ic.GetImage();
        }
    }

    public void CreateMiniGame(MiniGameConfig config, CommonSettings common)
    {
        // Captures the prototype level item the same way CreateLevel does, so GetProtoLevelItem
        // also serves mini-games.
        m_levelItem = GameManager.Instance().GetProtoLevelItem();

        // create room
        KitchenItem room = new KitchenItem();
        Vector2 pos1 = new Vector2(0.5f, 0.5f);
        // Unlike CreateLevel, this background is one centred item of size (1, 1) at depth 99, with
        // the last flag false.
        room.Init(pos1, new Vector2(1.0f, 1.0f), 99, false, false);
        SimpleImage image1 = new SimpleImage();
        TextureAtlas atlas = common.GetBackgroundAtlas();
        image1.Init(atlas, "b_mini");
        room.image = image1;

        // Uses the common settings passed in rather than m_common, so this path does not depend on
        // SetLevelConfig. The config is initialised before MiniGameManager gets it, and SetConfig
        // runs before CreateGame.
        config.Init(common.GetAtlas());
        MiniGameManager.Instance().SetConfig(config);
        MiniGameManager.Instance().CreateGame();
    }

    /// <summary>
    /// Returns the item captured by the most recent CreateLevel or CreateMiniGame.
    /// </summary>
    public LevelItem GetProtoLevelItem()
    {
        return m_levelItem;
    }
}
