/*
 * Moves a note left along world x every physics step and rates taps on it by its horizontal
 * distance from the hit line, using thresholds chosen by difficulty. FixedUpdate runs a small
 * status machine: once the note has passed the hit line it reports a miss to MainGameControl,
 * scrolls on to the end marker and then destroys itself. Other code calls CheckTempoDistance to
 * rate a tap. Awake looks up the objects named GameControl, HitPos and EndPos, so they must exist
 * when a note spawns.
 */
using UnityEngine;

public class TempoMove : MonoBehaviour 
{
    public int PlayerNo = 0;
    public int ControlNo = 0;

    /// <summary>
    /// GameData.Difficult - 1 picks the row, so Difficult must be 1 to 4. The columns are the
    /// perfect, great and good half-widths, in that order.
    /// </summary>
    private float[,] Appraisal_Distance = new float[, ]{{0.5f, 1.1f, 1.2f}, //EAST
																	{0.3f, 0.6f, 0.7f},
																	{0.5f, 1.1f, 1.2f}, //WEST
                                                                    {0.3f, 0.6f, 0.7f}}; //OLD
    
    
    
    private MainGameControl m_MainGameControl;
    private GameObject HitPos;
    private GameObject EndPos;
    private GameData GameData;

    public int MoveStatus = 0;

    private void Awake()
    {
        m_MainGameControl = GameObject.Find("GameControl").GetComponent<MainGameControl>();
        HitPos = GameObject.Find("HitPos");
        EndPos = GameObject.Find("EndPos");
        GameData = GameData.GetInstance();
        
    }
    // Use this for initialization
    void Start()
    {
        MoveStatus = 0;
    }

    void FixedUpdate()
    {
        switch (MoveStatus)
        {
            case 0:
                MoveStatus = 1;
                break;
            case 1:
                // A note more than one unit left of the hit line counts as missed. Moving to
                // status 2 means PlayFail fires only once.
                if (transform.position.x - HitPos.transform.position.x < -1)
                {
                    m_MainGameControl.PlayFail(ControlNo);
                    MoveStatus = 2;
                }
                break;
            case 2:
                if (transform.position.x - EndPos.transform.position.x < 0.5f)
                {
                    MoveStatus = 4;
                }
                break;
            case 3://不加分
                break;
            case 4:
                Destroy(this.gameObject);
                break;
            case 5:
                break;
        }

        // Status 0 becomes 1 in the switch before this check, so the note moves from its first
        // step. It also keeps moving in states 2, 3 and 5.
        if (MoveStatus != 0)
        {
            transform.Translate(GameData.Tempo_Move_Speed * Time.deltaTime * -7.21709f, 0, 0, Space.World);
            
        }


    }

    // 判斷並回傳此TempoMove的點擊判定
    public int CheckTempoDistance(int ScoreType = 0)
    {
        //這裡如果不寫會判斷到DM Recive Notes
        if (this.gameObject.activeSelf)
        {
            float HitDistance = transform.position.x - HitPos.transform.position.x;
            // With row 0, a distance of 0.8 is past 0.5 but within 1.1, so it is GREAT. A distance
            // of 1.15 is GOOD. At 1.3 no band matches, and the ScoreType passed in is returned
            // unchanged.
            if (HitDistance <= Appraisal_Distance[GameData.Difficult - 1, 0] && HitDistance > -Appraisal_Distance[GameData.Difficult - 1, 0])
            {
                ScoreType = 1;//PERFECT
            }
            else if ((HitDistance > Appraisal_Distance[GameData.Difficult - 1, 0] && HitDistance <= Appraisal_Distance[GameData.Difficult - 1, 1]) ||
                 (HitDistance < -Appraisal_Distance[GameData.Difficult - 1, 0] && HitDistance > -Appraisal_Distance[GameData.Difficult - 1, 1]))
            {
                ScoreType = 2;//GREAT
            }
            else if ((HitDistance < -Appraisal_Distance[GameData.Difficult - 1, 1] && HitDistance > -Appraisal_Distance[GameData.Difficult - 1, 2]) ||
                 (HitDistance > Appraisal_Distance[GameData.Difficult - 1, 1] && HitDistance < Appraisal_Distance[GameData.Difficult - 1, 2]))
            {
                ScoreType = 3;//GOOD
            }
        }
        return ScoreType;
    }
}
