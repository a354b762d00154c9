/*
 * Plain data holder for a hit ball, its animation and its fire effect, with integer status fields.
 */
using UnityEngine;

public class TEMPO
{
    public GameObject hit_ball;
    public Animation hit_ball_A;
    public int TempoStatus;
    public int type;

    public GameObject hit_fire;
    public int Fire_Status;
}
