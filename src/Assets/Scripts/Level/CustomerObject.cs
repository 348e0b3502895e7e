/*
 * Holds one customer type's sprites from a texture atlas and draws a customer from a chosen body,
 * face and optional accessory. Init must run before Draw: it builds four body images, four head
 * images and one accessory image per entry in m_accPos, naming each from the customer number. Draw
 * places every part at its configured offset, given as a fraction of the screen size, relative to
 * the position passed in.
 */
using UnityEngine;

// simple customer object
public class CustomerObject : ScriptableObject
{
    #region Properties

    [SerializeField]
    private TextureAtlas    m_atlas;
    [SerializeField]                        
    private int             m_number        = 0;

    [SerializeField]
    private Vector2         m_bodyPos;
    [SerializeField]
    private Vector2         m_headPos;
    [SerializeField]
    private Vector2[]       m_accPos;

    private SimpleImage[]   m_body          = new SimpleImage[4];
    private SimpleImage[]   m_accessories   = new SimpleImage[3];
    private SimpleImage[]   m_face          = new SimpleImage[4];

    private Rect            m_rect;

    #endregion
    #region Implementation

    public void Init()
    {
        m_atlas.Init();

        // Numbers below 10 get a leading zero, so number 7 yields "Customer_07_body_01" to "_04",
        // with "head" or "acces" in place of "body" for faces and accessories.
        string name = "Customer_0" + m_number + "_body_0";
        if(m_number > 9)
            name = "Customer_" + m_number + "_body_0";
        for(int i = 1; i <= 4; i++)
        {
            m_body[i - 1] = new SimpleImage();
            m_body[i - 1].Init(m_atlas, name + i);

            m_face[i - 1] = new SimpleImage();
            m_face[i - 1].Init(m_atlas, name.Replace("body", "head") + i);

            // Accessory images are made only for indices that have a position entry.
            if(i <= m_accPos.Length)
            {
                m_accessories[i - 1] = new SimpleImage();
                m_accessories[i - 1].Init(m_atlas, name.Replace("body", "acces") + i);
            }
        }
    }

    public void Draw(Vector2 position, int body, int emotion, int acc)
    {
        // Emotion is clamped to the four faces, while body and acc are used as given.
        emotion = Mathf.Clamp(emotion, 0, 3);
        float resRatio = Util.ResolutionCoef();
        // Horizontal offsets are also scaled by Util.ResolutionCoef and vertical ones are not;
        // each body and face uses the size of the first sprite in its set.
        m_rect.Set(position.x + m_bodyPos.x * Screen.width * resRatio,
                   position.y + m_bodyPos.y * Screen.height,
                   m_body[0].GetRect().width,
                   m_body[0].GetRect().height);
        m_body[body].Draw(m_rect);


        m_rect.Set(position.x + m_headPos.x * Screen.width * resRatio,
                   position.y + m_headPos.y * Screen.height,
                   m_face[0].GetRect().width,
                   m_face[0].GetRect().height);
        m_face[emotion].Draw(m_rect);

        // -1 means no accessory.
        if(acc != -1)
        {
            m_rect.Set(position.x + m_accPos[acc].x * Screen.width * resRatio,
                       position.y + m_accPos[acc].y * Screen.height,
                       m_accessories[acc].GetRect().width,
                       m_accessories[acc].GetRect().height);
            m_accessories[acc].Draw(m_rect);
        }
    }

    public int  GetAccessoriesCount()
    {
        return m_accPos.Length;
    }

    #endregion
}
