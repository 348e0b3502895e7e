using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class UpgradesManager : SingletonGameObject<UpgradesManager> 
{
  [SerializeField]
  private LocationUpgrades[] m_locationUpgrades;
  [SerializeField]
  private KitchenUpgrade[] m_kitchenUpgrades;
  [SerializeField]
  private HudAnimation m_wasteAnimation;
  [SerializeField]
  private float m_timeToRecycle = 1.0f;
  [SerializeField]
  private float m_timeOutAutofill = 1.5f;
  [SerializeField]
  private float m_timeToCollect = 1.0f;
  [SerializeField]
  private string m_animationPath;

  private TextureAtlas m_wasteEffectAtlas;
  private int m_curLocation = -1;

  private List<ItemToRecycle> m_recycleItems = new List<ItemToRecycle>(9);
  private List<DelaySpawner> m_autoSpawners = new List<DelaySpawner>(3);
  private List<CoinToCollect> m_coinsToCollect = new List<CoinToCollect>(5);

  private List<HudAnimation> m_wasteAnimations;
  private Texture2D m_atlasImage;
  private TextAsset m_atlasXml;
  private TextureAtlas m_atlas;
  private float m_timerAutofill;
  
  #region UpgradeBought event

  public event Action EventUpgradeBought;

  #endregion UpgradeBought event

  #region SingletonGameObject

  protected override void Init()
  {
    Load();
    // Set to -1 after Load so the first LoadAtlas call always loads.
    m_curLocation = -1;
  }
  public void LoadAtlas(int location)
  {
    // Reload only when the location changes, and unload the previous atlas first.
    if (m_curLocation != location)
    {
      if (m_atlas != null)
      {
        m_atlas.Unload();
      }
      // Resource names are 1-based with a leading zero, e.g. location 0 gives "Upgrade_icons_01"
      // and location 4 gives "Upgrade_icons_05".
      m_atlasImage = Resources.Load("Graphics/Frontend/Upgrade_icons_0" + (location + 1)) as Texture2D;
      m_atlasXml = Resources.Load("Graphics/Frontend/Upgrade_xml_0" + (location + 1)) as TextAsset;
      m_atlas = new TextureAtlas(m_atlasXml, m_atlasImage);
      m_curLocation = location;
      m_locationUpgrades[location].Init(m_atlas);

    }
  }

  public void ResetIcons()
  {
    // m_atlas is set only by LoadAtlas, which also sets m_curLocation, so the index is valid here.
    if (m_atlas != null)
    {
      m_locationUpgrades[m_curLocation].Init(m_atlas);
    }
  }

  #endregion SingletonGameObject

  #region Save & Load

  /// <summary>
  /// Load information
  /// </summary>
  public void Load()
  {
    // Reads 5 locations by 8 grade slots from the profile. m_locationUpgrades needs at least 5
    // entries.
    for (byte i = 0; i < 5; ++i)
    {
      for (int j = 0; j < 8; ++j)
      {
        m_locationUpgrades[i].SetGrade(j, Profile.Instance().Upgrades().GetGrade(i, j));
      }
    }
    // Kitchen upgrades are indexed 0..2, matching the profile slots.
    m_kitchenUpgrades[0].SetState(Profile.Instance().Upgrades().GetKitchenUpgrade(0));
    m_kitchenUpgrades[1].SetState(Profile.Instance().Upgrades().GetKitchenUpgrade(1));
    m_kitchenUpgrades[2].SetState(Profile.Instance().Upgrades().GetKitchenUpgrade(2));
  }

  /// <summary>
  /// Save information
  /// </summary>
  public void Save()
  {
    // Only the current location is saved.
    int location = MainManager.Instance().GetCurrentLocation();
    // Grade slots cover interior upgrades first, then food. Example: 3 interior and 5 food give
    // slots 0..7.
    for (int j = 0; j < m_locationUpgrades[location].m_interiorUpgrades.Length + m_locationUpgrades[location].m_foodUpgrades.Length; ++j)
    {
      Profile.Instance().Upgrades().SetGrade(location, j, m_locationUpgrades[location].GetGrade(j));
    }
    Profile.Instance().Upgrades().SetKitchenUpgrade(0, m_kitchenUpgrades[0].GetState());
    Profile.Instance().Upgrades().SetKitchenUpgrade(1, m_kitchenUpgrades[1].GetState());
    Profile.Instance().Upgrades().SetKitchenUpgrade(2, m_kitchenUpgrades[2].GetState());
    Profile.Instance().Upgrades().Save();

  }

  #endregion Save & Load

  public void OnDestroy()
  {
    Clean();
  }

  public void Clean()
  {
    m_recycleItems.Clear();
    if (m_wasteAnimations != null)
    {
      m_wasteAnimations.Clear();
    }
  }
  /// <summary>
  /// Get the summ of all bonuses available for current location
  /// </summary>
  public float GetTimeBonus()
  {
    float summ = 0f;
    int location = MainManager.Instance().GetCurrentLocation();
    // Only interior upgrades add to the time bonus.
    for (int i = 0; i < m_locationUpgrades[location].m_interiorUpgrades.Length; ++i)
    {
      summ += m_locationUpgrades[location].m_interiorUpgrades[i].GetTimeBonus();
    }
    return summ;
  }
  /// <summary>
  /// Get speed grage of local upgrade
  /// </summary>
  /// <param name="location">number of location</param>
  /// <param name="num">number of the value</param>
  public int GetGrade(int location, int num)
  {
    return m_locationUpgrades[location].GetGrade(num);
  }

  /// <summary>
  /// Set the speed value for local upgrade
  /// </summary>
  /// <param name="location">number of location</param>
  /// <param name="num">number of the value</param>
  /// <param name="grade">grade of wanted</param>
  public void SetGrade(int location, int num, int grade)
  {
    m_locationUpgrades[location].SetGrade(num, grade);
  }
  /// <summary>
  /// Buy upgrade
  /// </summary>
  /// <param name="location">number of location</param>
  /// <param name="num">number of the value</param>
  /// <param name="grade">grade of wanted</param>
  public bool BuyLocationUpgrade(int location, int num, int grade)
  {
    // The cost depends only on num. The grade passed in is set as given.
    int cost = m_locationUpgrades[location].GetUpgradeCost(num);
    int money = Profile.Instance().Players().GetMoney();
    if (money >= cost)
    {
      SetGrade(location, num, grade);
      if (EventUpgradeBought != null)
      {
        // The event fires before money is deducted, so subscribers that read money still see the
        // old balance.
        EventUpgradeBought();
      }
      Profile.Instance().Players().SetMoney(money - cost);
      return true;
    }
    else
    {
      return false;
    }
  }

  /// <summary>
  /// Get speed cost of local upgrade
  /// </summary>
  /// <param name="location">number of location</param>
  /// <param name="num">number of the upgrade</param>
  public int GetUpgradeCost(int location, int num)
  {
    return m_locationUpgrades[location].GetUpgradeCost(num);
  }

  /// <summary>
  /// Get cost of kitchen upgrade
  /// </summary>
  public int GetUpgradeCost(int num)
  {
    return m_kitchenUpgrades[num].GetUpgradeCost();
  }

  #region Interiors
  /// <summary>
  /// Ger the icon for chosen interior upgrade.
  /// </summary>
  /// <param name="location">number of location</param>
  /// <param name="num">number of the interior</param>
  public SimpleImage GetIcon(int location, int num)
  {
    return m_locationUpgrades[location].GetIcon(num);
  }

  #endregion Interiors

  #region Kitchen Upgrades

  /// <summary>
  /// Buy kitchen upgrade
  /// </summary>
  /// <param name="num">number of upgrade</param>
  public bool SetKitchenUpgrade(int num)
  {
    int cost = m_kitchenUpgrades[num].GetUpgradeCost();
    // Kitchen upgrades are paid in scoops, not money.
    int money = Profile.Instance().Players().GetScoops();
    if (money >= cost)
    {
      m_kitchenUpgrades[num].SetState(true);
      Profile.Instance().Players().SetScoops(money - cost);
      return true;
    }
    else
    {
      return false;
    }
  }

  /// <summary>
  /// Get if upgrade is available
  /// </summary>
  /// <param name="num">number of upgrade</param>
  public bool GetKitchenUpgrade(int num)
  {
    return m_kitchenUpgrades[num].GetState();
  }

  #endregion Kitchen Upgrades

  #region Food Upgrades

  /// <summary>
  /// Gets the grade of food upgrade for goods.
  /// </summary>
  /// <param name="id">ID of goods.</param>
  public int GetGradeForFood(string id)
  {
    int location = MainManager.Instance().GetCurrentLocation();
    for (int i = 0; i < m_locationUpgrades[location].m_foodUpgrades.Length; ++i)
    {
      for (int j = 0; j < m_locationUpgrades[location].m_foodUpgrades[i].GetIds().Length; ++j)
      {
        if (m_locationUpgrades[location].m_foodUpgrades[i].GetIds()[j] == id)
        {
          // The food grade slot is offset by the interior count. Example: food index 1 with 3
          // interior upgrades reads slot 4. If no id matches, the method returns -1.
          return m_locationUpgrades[location].GetGrade(i + m_locationUpgrades[location].m_interiorUpgrades.Length);
        }
      }
    }
    return -1;
  }

  #endregion Food Upgrades

  #region Interior spots

  #region Recycling

  /// <summary>
  /// Add item to autoutilize. If player does not have upgrade do nothing.
  /// </summary>
  /// <param name="item"></param>
  public void AddItemToUtilize(FoodItem item)
  {
    if (GetKitchenUpgrade((int)KitchenUpgrade.Type.DustBin))
    {
      // The item is discarded automatically after m_timeToRecycle seconds of not being dragged.
      m_recycleItems.Add(new ItemToRecycle(item, m_timeToRecycle));
    }
  }

  /// <summary>
  /// Utilizes item that was spilled and do not be utilized by player
  /// </summary>
  /// <param name="item">Item to Utilize</param>
  private void AutoUtilize(FoodItem item)
  {
    int cost = item.GetCost();
    // Auto-recycling still subtracts the item's cost from profit.
    ProgressManager.Instance().DecreaseProfit(cost);

    // money effect
    HudManager.Instance().MoneyEffect().CreateEffect(cost, item.GetRect());

    // waste effect
    if (m_wasteEffectAtlas == null)
    {
      Texture2D wasteImage = Resources.Load(m_animationPath) as Texture2D;
      TextAsset wasteXml = Resources.Load(m_animationPath + "_xml") as TextAsset;
      m_wasteEffectAtlas = new TextureAtlas(wasteXml, wasteImage);
      m_wasteAnimations = new List<HudAnimation>(8);
    }

    HudAnimation wasteAnimation = new HudAnimation(m_wasteAnimation);
    wasteAnimation.Init(m_wasteEffectAtlas);

    float coef = Util.ResolutionCoef();
    Rect rect = wasteAnimation.GetRect();
    // The waste effect position is a screen fraction scaled by the resolution factor, then offset
    // from the item's rect.
    rect.x = item.GetRect().x + item.GetWasteEffectPos().x * Screen.width * coef;
    rect.y = item.GetRect().y + item.GetWasteEffectPos().y * Screen.height * coef;

    wasteAnimation.SetRect(rect);
    wasteAnimation.Play();
    m_wasteAnimations.Add(wasteAnimation);
    // De-initialise the item only after its rect has been read for the effects.
    item.DeInit();
  }

  #endregion Recycling

  #region Autofill

  /// <summary>
  /// Add spawner to autofill. If player does not have upgrade do nothing.
  /// </summary>
  /// <param name="sp"></param>
  public void AddSpawnerToAutofill(DelaySpawner sp)
  {
    if (GetKitchenUpgrade((int)KitchenUpgrade.Type.Autofill))
    {
      m_autoSpawners.Add(sp);
    }
  }

  #endregion Autofill

  #region CoinsCollect
  /// <summary>
  /// Adds coin item to collect automatically. If player does not have upgrade do nothing.
  /// </summary>
  /// <param name="ci">CoinsItem</param>
  public void AddCoinsToCollect(CoinsItem ci)
  {
    if (GetKitchenUpgrade((int)KitchenUpgrade.Type.CoinsCollector))
    {
      m_coinsToCollect.Add(new CoinToCollect(ci, m_timeToCollect));
    }
  }
  #endregion CoinsCollect

  #endregion Interior spots

  #region MonoBehaviour methods
  public void Update()
  {
    // The index advances only when nothing was removed, so no entry is skipped.
    for (int i = 0; i < m_recycleItems.Count; )
    {
      if (!m_recycleItems[i].m_item.IsAlive())
      {
        m_recycleItems.RemoveAt(i);
        continue;
      }
      // The countdown pauses while the item is being dragged.
      if (!m_recycleItems[i].m_item.isDragging)
      {
        m_recycleItems[i].m_time -= Time.deltaTime;
      }
      if (m_recycleItems[i].m_time < 0f)
      {
        AutoUtilize(m_recycleItems[i].m_item);
        m_recycleItems.RemoveAt(i);
        continue;
      }
      ++i;
    }

    // Autofill waits while a tutorial is active, and its timer keeps its value.
    if (!TutorialManager.Instance().Active())
    {
      m_timerAutofill -= Time.deltaTime;
      if (m_timerAutofill < 0f)
      {
        for (int i = 0; i < m_autoSpawners.Count; )
        {
          if (m_autoSpawners[i].IsAlive())
          {
            m_autoSpawners[i].AutoSpawn();
            ++i;
          }
          else
          {
            m_autoSpawners.RemoveAt(i);
          }
        }
        // The timer starts at 0, so the first round runs on the first frame outside a tutorial;
        // later rounds come every m_timeOutAutofill seconds.
        m_timerAutofill = m_timeOutAutofill;
      }
    }

    for (int i = 0; i < m_coinsToCollect.Count; )
    {
      if (!m_coinsToCollect[i].m_item.IsAlive())
      {
        m_coinsToCollect.RemoveAt(i);
        continue;
      }
      m_coinsToCollect[i].m_time -= Time.deltaTime;
      if (m_coinsToCollect[i].m_time < 0f)
      {
        m_coinsToCollect[i].m_item.Collect();
        m_coinsToCollect.RemoveAt(i);
        continue;
      }
      ++i;
    }

    if (m_wasteAnimations != null)
    {
      // Finished animations are collected first and removed after the loop, so the list is not
      // changed while it is being indexed.
      List<HudAnimation> animDel = null;
      for (int i = 0; i < m_wasteAnimations.Count; ++i)
      {
        m_wasteAnimations[i].Tick(Time.deltaTime);
        if (!m_wasteAnimations[i].IsPlaying())
        {
          if (animDel == null)
          {
            animDel = new List<HudAnimation>(m_wasteAnimations.Count);
          }
          animDel.Add(m_wasteAnimations[i]);
        }
      }
      if (animDel != null)
      {
        foreach (HudAnimation anim in animDel)
        {
          m_wasteAnimations.Remove(anim);
        }
        animDel.Clear();
      }
    }
  }
  public void OnGUI()
  {
    if (m_wasteAnimations != null)
    {
      foreach (HudAnimation anim in m_wasteAnimations)
      {
        // Drawing stops at the first animation with no frames, so any animations after it are not
        // drawn that frame.
        if (anim.GetFrameCount() != 0)
          anim.Draw();
        else
          break;
      }
    }
  }
  #endregion MonoBehaviour methods
}
