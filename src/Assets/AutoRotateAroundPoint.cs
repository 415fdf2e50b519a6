/*
 * Moves two transforms around a square path in the XY plane, stepped each frame from Update by a
 * state machine over ITEMSTATE. itemOne travels straight along a side. At each corner, itemTwo is
 * placed beside it, turned -90 degrees about z, and both move for one ItemLength: itemOne keeps
 * its old direction and itemTwo takes the new one. itemOne then jumps onto itemTwo's pose and
 * carries on alone along the new side, while itemTwo stays where it stopped. The sides run right,
 * down, left, up and repeat, and movedDistance, reset at every phase change, decides when each
 * phase ends.
 */
using UnityEngine;

public class AutoRotateAroundPoint : MonoBehaviour
{
    /// <summary>
    /// Cached height of itemOne's collider; zero or below means not yet measured.
    /// </summary>
    private float _itemLength = -1;
    public float ItemLength
    {
        get
        {
            // Measured on first read from the world-space bounds of itemOne's BoxCollider, so
            // itemOne must carry one, and its pose at that moment fixes the size. Bounds of zero
            // height leave the cache unset, so it is measured again on every read.
            if (_itemLength <= 0)
            {
                _itemLength = itemOne.GetComponent<BoxCollider>().bounds.size.y;
            }
            return _itemLength;
        }
    }

    // mark the move state of item one. Upend is the begin state.
    private enum ITEMSTATE
    {
        HIDE, // item is hide

        // the item is move from left to right
        LEFTBEGIN,
        LEFT,
        LEFTEND,
        // the item is move from up to down
        DOWNBEGIN,
        DOWN,
        DOWNEND,
        // the item is move from right to left
        RIGHTBEGIN,
        RIGHT,
        RIGHTEND,
        // the item is move from down to up
        UPBEGIN,
        UP,
        UPEND
    }

    /// <summary>
    /// stateOne selects the phase. stateTwo is read only in the UPEND, RIGHTEND, DOWNEND and
    /// LEFTEND phases, and it must hold the BEGIN value that phase checks, otherwise neither item
    /// moves.
    /// </summary>
    private ITEMSTATE stateOne;
    private ITEMSTATE stateTwo;

    /// <summary>
    /// Unit directions scaled by deltaTime and rotateSpeed, so rotateSpeed is in world units per
    /// second.
    /// </summary>
    private Vector3 moveDirOne = Vector3.zero;
    private Vector3 moveDirTwo = Vector3.zero;

    /// <summary>
    /// Signed travel of itemOne along its current axis since the last phase change. Moving left or
    /// down makes it negative, hence the Mathf.Abs in every check.
    /// </summary>
    private float movedDistance;

    public bool reverse = false;

    public Transform itemOne;
    public Transform itemTwo;

    /// <summary>
    /// The speed of item moving.
    /// </summary>
    public float rotateSpeed = 1;

    /// <summary>
    /// The lenght of one side.
    /// 一个方框的边长
    /// </summary>
    public float squareSideLength = 1;

    /// <summary>
    /// 初始化状态
    /// </summary>
    void Awake()
    {
        // Awake runs even when the component starts disabled, so this turns Update on regardless
        // of the Inspector setting.
        this.enabled = true;

        // The cycle starts at a corner: itemOne keeps going up while itemTwo heads right from
        // wherever the scene put it, since no positions or angles are set here.
        stateOne = ITEMSTATE.UPEND;
        stateTwo = ITEMSTATE.RIGHTBEGIN;

        moveDirOne.Set(0, 1, 0);
        moveDirTwo.Set(1, 0, 0);
    }



    // Update is called once per frame
    void Update()
    {
        _AutoRotate();
    }

    /// <summary>
    /// 自动旋转移动
    /// </summary>
    void _AutoRotate()
    {
        switch (stateOne)
        {
            case ITEMSTATE.UPEND:
                switch (stateTwo)
                {
                    case ITEMSTATE.RIGHTBEGIN:
                        // The check uses the distance before this frame's step, so the corner can
                        // overrun ItemLength by up to one frame of movement before the switch
                        // happens.
                        if (Mathf.Abs(movedDistance) > ItemLength)
                        {
                            movedDistance = 0;

                            stateOne = ITEMSTATE.RIGHT;
                            stateTwo = ITEMSTATE.HIDE;

                            moveDirOne.Set(1, 0, 0);

                            // itemOne takes itemTwo's pose, which already has the new heading.
                            // itemTwo is not moved again until the next corner re-places it, and
                            // nothing here hides it.
                            itemOne.position = itemTwo.position;
                            itemOne.eulerAngles = itemTwo.eulerAngles;
                        }
                        else
                        {
                            Vector3 dirOne = moveDirOne * Time.deltaTime * rotateSpeed;
                            Vector3 dirTwo = moveDirTwo * Time.deltaTime * rotateSpeed;

                            // Only itemOne's travel is counted, here along y because it is still
                            // heading up.
                            movedDistance += dirOne.y;

                            itemOne.position += dirOne;
                            itemTwo.position += dirTwo;
                        }
                        break;

                    default:
                        break;
                }

                break;

            case ITEMSTATE.RIGHT:
                // The straight run is squareSideLength less the ItemLength itemTwo already covered
                // on this side before itemOne jumped onto it. For example, a side of 1 with
                // ItemLength 0.25 gives a 0.75 run after the 0.25 corner, so each side totals
                // about one squareSideLength.
                if (Mathf.Abs(movedDistance) > (squareSideLength - ItemLength))
                {
                    movedDistance = 0;

                    stateOne = ITEMSTATE.RIGHTEND;
                    stateTwo = ITEMSTATE.DOWNBEGIN;

                    moveDirTwo.Set(0, -1, 0);

                    // itemTwo appears half an ItemLength right of and above itemOne, toward the
                    // outside of this corner. With ItemLength 0.2 that is 0.1 on each axis.
                    itemTwo.position = itemOne.position + new Vector3(ItemLength / 2, ItemLength / 2, 0);
                    // Each of the four corners adds -90, so a full lap lowers the z angle by 360.
                    itemTwo.eulerAngles = itemOne.eulerAngles + new Vector3(0, 0, -90);
                }
                else
                {
                    Vector3 dirOne = moveDirOne * Time.deltaTime * rotateSpeed;

                    movedDistance += dirOne.x;

                    itemOne.position += dirOne;
                }
                break;

            case ITEMSTATE.RIGHTEND:
                switch (stateTwo)
                {
                    case ITEMSTATE.DOWNBEGIN:

                        if (Mathf.Abs(movedDistance) > ItemLength)
                        {
                            movedDistance = 0;

                            stateOne = ITEMSTATE.DOWN;
                            stateTwo = ITEMSTATE.HIDE;

                            moveDirOne.Set(0, -1, 0);

                            itemOne.position = itemTwo.position;
                            itemOne.eulerAngles = itemTwo.eulerAngles;
                        }
                        else
                        {
                            Vector3 dirOne = moveDirOne * Time.deltaTime * rotateSpeed;
                            Vector3 dirTwo = moveDirTwo * Time.deltaTime * rotateSpeed;

                            // itemOne is still heading right during this corner, so its x travel
                            // is counted.
                            movedDistance += dirOne.x;

                            itemOne.position += dirOne;
                            itemTwo.position += dirTwo;
                        }
                        break;
                    default:

                        break;
                }


                break;

            case ITEMSTATE.DOWN:
                if (Mathf.Abs(movedDistance) > (squareSideLength - ItemLength))
                {
                    movedDistance = 0;

                    stateOne = ITEMSTATE.DOWNEND;
                    // stateTwo gets RIGHTBEGIN because that is the value the DOWNEND case checks;
                    // itemTwo itself is sent along -x.
                    stateTwo = ITEMSTATE.RIGHTBEGIN;

                    moveDirTwo.Set(-1, 0, 0);

                    // The offset is right and below itemOne this time, again pointing outside the
                    // corner it is turning.
                    itemTwo.position = itemOne.position + new Vector3(ItemLength / 2, -ItemLength / 2, 0);
                    itemTwo.eulerAngles = itemOne.eulerAngles + new Vector3(0, 0, -90);
                }
                else
                {
                    Vector3 dirOne = moveDirOne * Time.deltaTime * rotateSpeed;

                    movedDistance += dirOne.y;

                    itemOne.position += dirOne;
                }
                break;

            case ITEMSTATE.DOWNEND:
                switch (stateTwo)
                {
                    case ITEMSTATE.RIGHTBEGIN:

                        if (Mathf.Abs(movedDistance) > ItemLength)
                        {
                            movedDistance = 0;

                            stateOne = ITEMSTATE.LEFT;
                            stateTwo = ITEMSTATE.HIDE;

                            moveDirOne.Set(-1, 0, 0);

                            itemOne.position = itemTwo.position;
                            itemOne.eulerAngles = itemTwo.eulerAngles;
                        }
                        else
                        {
                            Vector3 dirOne = moveDirOne * Time.deltaTime * rotateSpeed;
                            Vector3 dirTwo = moveDirTwo * Time.deltaTime * rotateSpeed;

                            // dirOne.y is negative while itemOne moves down; the Abs in the check
                            // makes the limit work.
                            movedDistance += dirOne.y;

                            itemOne.position += dirOne;
                            itemTwo.position += dirTwo;
                        }
                        break;

                    default:

                        break;
                }

                break;

            case ITEMSTATE.LEFT:
                if (Mathf.Abs(movedDistance) > (squareSideLength - ItemLength))
                {
                    movedDistance = 0;

                    stateOne = ITEMSTATE.LEFTEND;
                    stateTwo = ITEMSTATE.UPBEGIN;

                    moveDirTwo.Set(0, 1, 0);

                    // The offset is left and below itemOne for this corner.
                    itemTwo.position = itemOne.position + new Vector3(-ItemLength / 2, -ItemLength / 2, 0);
                    itemTwo.eulerAngles = itemOne.eulerAngles + new Vector3(0, 0, -90);
                }
                else
                {
                    Vector3 dirOne = moveDirOne * Time.deltaTime * rotateSpeed;

                    movedDistance += dirOne.x;

                    itemOne.position += dirOne;
                }
                break;

            case ITEMSTATE.LEFTEND:
                switch (stateTwo)
                {
                    case ITEMSTATE.UPBEGIN:

                        if (Mathf.Abs(movedDistance) > ItemLength)
                        {
                            movedDistance = 0;

                            stateOne = ITEMSTATE.UP;
                            stateTwo = ITEMSTATE.HIDE;

                            moveDirOne.Set(0, 1, 0);

                            itemOne.position = itemTwo.position;
                            itemOne.eulerAngles = itemTwo.eulerAngles;
                        }
                        else
                        {
                            Vector3 dirOne = moveDirOne * Time.deltaTime * rotateSpeed;
                            Vector3 dirTwo = moveDirTwo * Time.deltaTime * rotateSpeed;

                            movedDistance += dirOne.x;

                            itemOne.position += dirOne;
                            itemTwo.position += dirTwo;
                        }
                        break;

                    default:

                        break;
                }

                break;


            case ITEMSTATE.UP:
                if (Mathf.Abs(movedDistance) > (squareSideLength - ItemLength))
                {
                    movedDistance = 0;

                    stateOne = ITEMSTATE.UPEND;
                    stateTwo = ITEMSTATE.RIGHTBEGIN;

                    moveDirTwo.Set(1, 0, 0);

                    // The offset is left and above itemOne. UPEND with RIGHTBEGIN is the starting
                    // pair again, so the next frame begins another lap.
                    itemTwo.position = itemOne.position + new Vector3(-ItemLength / 2, ItemLength / 2, 0);
                    itemTwo.eulerAngles = itemOne.eulerAngles + new Vector3(0, 0, -90);
                }
                else
                {
                    Vector3 dirOne = moveDirOne * Time.deltaTime * rotateSpeed;

                    movedDistance += dirOne.y;

                    itemOne.position += dirOne;
                }
                break;

            default:
                break;
        }
    }
}
