/*
 * Drives a falling match-three block. Each frame it checks for contact: on contact it stops and
 * snaps to a resting height, and otherwise it speeds up downward. Contact means reaching the
 * bottom limit, or being above a cell object in the same world column by no more than size.
 */
using UnityEngine;

//3消方块掉落逻辑
public class PhysicalBox : MonoBehaviour
{
    //当前速度
    float curSpeed;
    //下降重力加速度
    float fallSpeed = 5.0f;
    //物体大小
    float size = 140f;
    //底部边界值
    float boomLimit = -550.0f;

    // Update is called once per frame
    void Update()
    {
        //碰撞检测
        float pos = CheckCollision();
        if (pos != 0)
        {
            // A nonzero speed means the block was still falling, so the icon scale tween plays
            // once on landing rather than on every frame it rests.
            if (curSpeed != 0)
            {
                TweenScale scale = gameObject.GetChildControl<TweenScale>("Spt_Icon");
                scale.PlayForward();
            }
            
            //位置微调
            curSpeed = 0;
            transform.localPosition = transform.localPosition.SetY(pos);
        }
        else
        {
            //速度渐增
            SpeedUpdate();
        }
        //更新位置
        UpdatePosition();
    }

    //碰撞检测
    float CheckCollision()
    {
        for(int j=0;j< PluginSingleton<ThreeMatchGemMgr>.Instance.cellArrary.Count;j++)
        {
            var cellData = PluginSingleton<ThreeMatchGemMgr>.Instance.cellArrary[j];
            for (int i = 0; i < cellData.Count; i++)
            {
                GameObject obj = cellData[i];
                //底边检测
                if (transform.localPosition.y <= boomLimit)
                {
                    return boomLimit;
                }

                //与物体碰撞检测
                if (transform.localPosition.y > obj.transform.localPosition.y)
                {
                    if (transform.position.x == obj.transform.position.x)
                    {
                        // Example: a box at y -200 above a cell at -330 has a gap of 130, which is
                        // within size 140, so the box rests at -330 + 140 = -190.
                        if ((transform.localPosition.y - obj.transform.localPosition.y) <= size)
                        {
                            return obj.transform.localPosition.y + size;
                        }
                    }
                }
            }            
        }
        
        return 0;
    }

    //速度渐增
    void SpeedUpdate()
    {
        // Speed is negative and grows by fallSpeed each frame (-5, -10, -15), so the drop per
        // frame keeps getting larger.
        curSpeed = curSpeed - fallSpeed;
    }

    //更新位置
    void UpdatePosition()
    {
        transform.localPosition = transform.localPosition.SetY(transform.localPosition.y + curSpeed);
    }

    public float GetSpeed()
    {
        return curSpeed;
    }

    public float GetSize()
    {
        return size;
    }
}
