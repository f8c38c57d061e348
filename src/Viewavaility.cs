/*
 * Decides whether a target object counts as clearly shown by the current camera, judging a unit
 * square in the target's local x-y plane. ISViewCheck hangs eight marker children on the target,
 * two at each corner of that square, and DataSet projects them to screen pixels, after which
 * BackFunc compares edge directions to tell whether the square shows its back. TransPoint then
 * clips the quad to the screen, so an off-screen corner can split into two border crossings and
 * the eight points form a polygon of up to eight sides. AreaFunc, AngleFunc and CutFunc turn the
 * clipped and unclipped shapes into screen share, width-to-height ratio, edge angles and on-screen
 * fraction, and compare each with thresholds set by GetparamLevel. All intermediate results are
 * kept in fields, so the call order inside ISViewCheck and DataSet matters.
 */
using UnityEngine;


/// <summary>
/// 可視検出
/// </summary>
public class Viewavaility
{

    /// <summary>
    ///  画面幅
    /// </summary>
    private int w,
                h;
    /// <summary> 
    /// p1-p3間の距離     
    /// </summary>
    private float p1TOp5;
    /// <summary>
    /// p1-p3の距離
    /// </summary>
    private float alpha,
                  beta,
                  gamma,
                  delta;
    ///// <summary>
    ///// 図形
    ///// </summary>
    private GameObject[] p = new GameObject[8];
    ///// <summary>
    ///// 画素の位置
    ///// </summary>
    private Vector3[] worldP = new Vector3[8];
    ///// <summary>
    ///// 8角形の辺の長さ
    ///// </summary>
    private float[] octaLine = new float[8];
    ///// <summary>
    ///// 画面内に入っているのか
    ///// </summary>
    private bool[] IsIn = new bool[8];
    /// <summary>
    /// 計算では、ポイント使われないのか
    /// </summary>
    private bool[] IsWaste = new bool[8];

    private bool IsPoly;//多角形化しているのか

    /// <summary>
    /// 隙間を考慮した実際の幅、高さ
    /// </summary>
    private float realalpha,
                  realbeta,
                  realgamma,
                  realdelta,
                  realp1TOp5,
                  realAdArea,
                  AdArea;

    /// <summary>
    /// 辺が画面外に対する近さを表すのかい
    /// </summary>
    private float edgeRate1,
                  edgeRate2;
    /// <summary>
    /// 辺が画面外に対する近さを表すしきい値
    /// </summary>
    private float edgeLimit;
    /// <summary>
    /// 面積的に画面全体に対する割合
    /// </summary>
    private float areaRate;
    /// <summary>
    /// ↑の許容数
    /// </summary>
    private float areaRateLimit;
    /// <summary>
    /// 傾きの割合
    /// </summary>
    private float angleRate;
    /// <summary>
    /// ↑の許容数(水平)
    /// </summary>
    private float angleRateHori;
    /// <summary>
    /// ↑の許容数(垂直)
    /// </summary>
    private float angleRateVert;
    /// <summary>
    /// 見切れに対する割合
    /// </summary>
    private float cutRate;
    /// <summary>
    /// ↑の許容数
    /// </summary>
    private float cutRateLimit;

    /// <summary>
    /// 画面に入っているのか
    /// </summary>
    private bool IsCamerain,
    /// <summary>
    /// 面積は十分なのか
    /// </summary>
                 IsArea,
    /// <summary>
    /// 傾きは十分なのか
    /// </summary>
                 IsAngle,
    /// <summary>
    /// 見切れの度合いは許容範囲か
    /// </summary>
                 IsCut,
    /// <summary>
    /// 裏にあるか
    /// </summary>
                 IsBack,
    /// <summary>
    /// 画面端に目標が出て入るか
    /// </summary>
                 isEdge;
    /// <summary>
    /// 頂点の判定
    /// </summary>
    private TempVertex[] tempVertex = new TempVertex[4];

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public Viewavaility()
    {

    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="targetObject">判定を行うオブジェクト</param>
    void Init(GameObject targetObject)
    {
        // The screen size is read only here, so w and h keep the current camera's size from the
        // first ISViewCheck call. AbsoluteX, AbsoluteY and the clipping in TransPoint all measure
        // against these values.
        w = Camera.current.pixelWidth;
        h = Camera.current.pixelHeight;
        for (int i = 0; i < 8; i++)
        {
            worldP[i] = new Vector3(0f, 0f, 0f);
            // Eight empty children are created under the target. ISViewCheck calls Init only when
            // the markers do not exist yet.
            p[i] = new GameObject("ViewAvilityPoint" + i);
            // The markers are children, so their local positions below follow the target's
            // position, rotation and scale.
            p[i].transform.parent = targetObject.transform;
        }
        for (int i = 0; i < 4; i++)
        {
            tempVertex[i] = new TempVertex();
        }
        // Each corner of the square gets two markers, p0/p1, p2/p3, p4/p5 and p6/p7. They coincide
        // while the corner is on screen. When it is off screen, TransPoint can move the even one
        // to where the incoming edge crosses the border and the odd one to where the outgoing edge
        // crosses it.
        Set4Point(p[0], -0.5f, 0.5f, 0f);
        Set4Point(p[1], -0.5f, 0.5f, 0f);
        Set4Point(p[2], 0.5f, 0.5f, 0f);
        Set4Point(p[3], 0.5f, 0.5f, 0f);
        Set4Point(p[4], 0.5f, -0.5f, 0f);
        Set4Point(p[5], 0.5f, -0.5f, 0f);
        Set4Point(p[6], -0.5f, -0.5f, 0f);
        Set4Point(p[7], -0.5f, -0.5f, 0f);

    }
    /// <summary>
    /// 判定をしきい値から取得します。
    /// </summary>
    /// <param name="_paramLevel">難易度(インスペクターから)</param>
    public void GetparamLevel(int _paramLevel)
    {
        // Levels 2 to 8 grow stricter step by step: the area floor rises from 0.1 to 15 percent,
        // the ratio cap falls from 10 to 3, the ratio floor rises from 0.05 to 0.4, the edge angle
        // rises from 5 to 22 degrees and the cut floor rises from 10 to 80 percent. Any other
        // level makes no call, so the thresholds keep their earlier values, or zero if none were
        // ever set.
        if (_paramLevel.Equals(0))
        {
            // With the ratio cap at 0 and the floor at 100, every finite angleRate is either above
            // 0 or below 100. AngleFunc therefore sets IsAngle false and ISViewCheck returns false
            // at this level and at level 9.
            SetViewCheckParam(100, 0, 100, 90, 100);
        }
        else if (_paramLevel.Equals(1))
        {
            // Area, edge and cut limits of 0 can never fail, since edgeRate values lie in [0,
            // 180). Of the threshold checks, only a width-to-height ratio above 100 fails at this
            // level.
            SetViewCheckParam(0, 100, 0, 0, 0);
        }
        else if (_paramLevel.Equals(2))
        {
            SetViewCheckParam(0.1f, 10f, 0.05f, 5, 10f);
        }
        else if (_paramLevel.Equals(3))
        {
            SetViewCheckParam(0.3f, 8.75f, 0.075f, 6.5f, 17.5f);
        }
        else if (_paramLevel.Equals(4))
        {
            SetViewCheckParam(0.5f, 7.5f, 0.1f, 8, 25f);
        }
        else if (_paramLevel.Equals(5))
        {
            SetViewCheckParam(1f, 5f, 0.175f, 11.5f, 37.5f);
        }
        else if (_paramLevel.Equals(6))
        {
            SetViewCheckParam(5f, 4.5f, 0.25f, 15f, 50f);
        }
        else if (_paramLevel.Equals(7))
        {
            SetViewCheckParam(10f, 4f, 0.3f, 18f, 67.5f);
        }
        else if (_paramLevel.Equals(8))
        {
            SetViewCheckParam(15f, 3f, 0.4f, 22f, 80f);
        }
        else if (_paramLevel.Equals(9))
        {
            SetViewCheckParam(100, 0, 100, 90, 100);
        }
    }
    /// <summary>
    /// 表示判定用しきい値
    /// </summary>
    void SetViewCheckParam(float _areaRateLimit, float _angleRateHori, float _angleRateVert, float _edgeLimit, float _cutRateLimit)
    {
        edgeLimit = _edgeLimit;
        areaRateLimit = _areaRateLimit;
        angleRateHori = _angleRateHori;
        angleRateVert = _angleRateVert;
        cutRateLimit = _cutRateLimit;
    }
    /// <summary>
    /// 判定
    /// </summary>
    /// <param name="targetObject">判定を行うオブジェクト</param>
    /// <returns>表示されているのかいないのか</returns>
    public bool ISViewCheck(GameObject targetObject)
    {
        //目印が無ければ作成
        if (p[0] == null) Init(targetObject);
        // The markers are re-parented on every call, so one instance can check different targets
        // in turn. Its single set of markers always moves to the latest target.
        for (int i = 0; i < 8; i++)
        {
            p[i].transform.parent = targetObject.transform;
        }
        // Resetting the local positions here puts the markers back on the square's corners after
        // re-parenting. They take the new parent's transform.
        Set4Point(p[0], -0.5f, 0.5f, 0f);
        Set4Point(p[1], -0.5f, 0.5f, 0f);
        Set4Point(p[2], 0.5f, 0.5f, 0f);
        Set4Point(p[3], 0.5f, 0.5f, 0f);
        Set4Point(p[4], 0.5f, -0.5f, 0f);
        Set4Point(p[5], 0.5f, -0.5f, 0f);
        Set4Point(p[6], -0.5f, -0.5f, 0f);
        Set4Point(p[7], -0.5f, -0.5f, 0f);
        //画面に入っているのか調べる
        IsCamerain = CameaIn(targetObject.transform.position);

        // When the pivot is off screen, DataSet and the checks are skipped and the flags keep
        // values from an earlier call. The same happens to the three checks when IsBack is true.
        // The final test still returns false in both cases because it also requires IsCamerain and
        // !IsBack.
        if (IsCamerain)
        {
            //データの計算
            DataSet();
            //裏に回り込んでいるのか調査
            if (!IsBack)
            {
                /*エリア判定*/
                AreaFunc();
                /*傾き判定*/
                AngleFunc();
                /*見切れ判定*/
                CutFunc();
            }
        }
        // isEdge is written only inside AngleFunc, so it is meaningful only on a pass that reached
        // AngleFunc.
        if (IsArea && IsAngle && !IsBack && IsCut && isEdge && IsCamerain)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 画面内に入っているのか
    /// </summary>
    /// <param name="vector3">オブジェクトの座標</param>
    /// <returns>IN OUT</returns>
    bool CameaIn(Vector3 vector3)
    {
        // Only the target's pivot is tested, not the whole square. Viewport coordinates run from 0
        // to 1 across the view, and z is the distance in front of the camera.
        vector3 = Camera.current.WorldToViewportPoint(vector3);
        // The bounds are strict, so a pivot exactly on the view border counts as outside. z > 0
        // rejects points behind the camera, which can still map into the 0–1 range.
        if (vector3.x > 0f && vector3.x < 1f && vector3.y > 0f && vector3.y < 1f && vector3.z > 0f)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 面積を計算し、そこから目標オブジェクトの面積と画面全体の面積から % を求める
    /// </summary>
    void AreaFunc()
    {
        // ww is the screen area in pixels, for example 1000 × 500 = 500000.
        float ww = (float)w * h, r, q;
        float[] z = new float[4], V = new float[4];
        // The diagonal p1TOp5 (points 0–4) splits the clipped quad into triangles 0-2-4 and 4-6-0.
        // r and q are their semi-perimeters for Heron's formula in SSS.
        r = PPP(alpha, beta, p1TOp5);
        q = PPP(gamma, delta, p1TOp5);
        // Each V adds the triangle formed by a corner pair and the next corner, for example points
        // 0, 1 and 2 with sides octaLine[0], octaLine[1] and alpha. If the pair still coincides,
        // octaLine[0] is 0 and octaLine[1] equals alpha, so p = alpha and the area is 0. Only
        // corners split by clipping add area.
        z[0] = PPP(octaLine[0], octaLine[1], alpha);
        V[0] = SSS(z[0], octaLine[0], octaLine[1], alpha);
        z[1] = PPP(octaLine[2], octaLine[3], beta);
        V[1] = SSS(z[1], octaLine[2], octaLine[3], beta);
        z[2] = PPP(octaLine[4], octaLine[5], gamma);
        V[2] = SSS(z[2], octaLine[4], octaLine[5], gamma);
        z[3] = PPP(octaLine[6], octaLine[7], delta);
        V[3] = SSS(z[3], octaLine[6], octaLine[7], delta);
        AdArea = SSS(r, alpha, beta, p1TOp5)
            + SSS(q, gamma, delta, p1TOp5)
            + V[0] + V[1] + V[2] + V[3];
        // Example: AdArea 10000 on a 500000-pixel screen gives 2 percent, which passes the level-4
        // floor of 0.5 but fails the level-8 floor of 15.
        areaRate = AdArea / ww * 100;
        if (areaRate >= areaRateLimit)
        {
            IsArea = true;
        }
        else
        {
            IsArea = false;
        }
    }
    /// <summary>
    /// 目標オブジェクトの2組の対辺から傾き角度を求める
    /// </summary>
    void AngleFunc()
    {
        //関する関数
        float al = alpha + gamma;
        // al sums the two edges that run along the square's local x axis (0–2 and 4–6), and be
        // sums the two along local y (2–4 and 6–0). Because TransPoint renumbers the points, the
        // pairs can swap roles. A face-on 200 × 200 square gives 400 / 400 = 1.
        float be = beta + delta;
        angleRate = al / be;
        // Example: a square turned until it is 20 px wide and 200 px tall gives 40 / 400 = 0.1.
        // That is not below the level-4 floor of 0.1, so it passes, but it fails level 5, whose
        // floor is 0.175.
        if (angleRate > angleRateHori
         || angleRate < angleRateVert)
        {
            IsAngle = false;
        }
        else
        {
            IsAngle = true;
        }
        // edgeRate1 and edgeRate2 come from BackFunc, which runs inside DataSet, so AngleFunc must
        // follow DataSet.
        isEdge = true;
        // Each rate is the angle between a side and the diagonal from the same corner. A face-on
        // square gives 45 for both, which passes level 8 (22 ≤ 45 ≤ 158). A square flattened so
        // that a side lies within 10° of the diagonal fails from level 5 (11.5) upward.
        if (edgeRate1 < edgeLimit
         || edgeRate1 > 180f - edgeLimit
         || edgeRate2 < edgeLimit
         || edgeRate2 > 180f - edgeLimit)
        {
            isEdge = false;
        }

    }
    /// <summary>
    /// 見切れの割合を求める
    /// </summary>
    void CutFunc()
    {
        float r, q;
        // These values use the projected corners before clipping, so realAdArea is the whole
        // quad's screen area, parts off screen included.
        r = PPP(realalpha, realbeta, realp1TOp5);
        q = PPP(realgamma, realdelta, realp1TOp5);
        realAdArea = SSS(r, realalpha, realbeta, realp1TOp5)
            + SSS(q, realgamma, realdelta, realp1TOp5);
        // CutFunc reads AdArea from AreaFunc, so it must run after AreaFunc. Example: AdArea 5000
        // and realAdArea 10000 give 50 percent on screen, which passes level 6 (50) and fails
        // level 7 (67.5).
        cutRate = AdArea / realAdArea * 100;
        if (cutRate >= cutRateLimit)
        {
            IsCut = true;
        }
        else
        {
            IsCut = false;
        }
    }
    /// <summary>
    /// 裏にまわっているのかを判定
    /// </summary>
    bool BackFunc()
    {
        // These locals shadow the fields alpha, gamma and delta, so this method leaves the
        // edge-length fields untouched. It runs on the unclipped projected points because DataSet
        // calls it before TransPoint.
        float
        alpha = GetAngle(worldP[6], worldP[0]),
        beyta = GetAngle(worldP[6], worldP[2]),
        gamma = GetAngle(worldP[4], worldP[6]),
        delta = GetAngle(worldP[4], worldP[0]);
        // GetAngle gives directions from 0 to 360, and the modulo folds a difference such as 190
        // to 10. Face on, 6→0 points up (0) and 6→2 points up-right (45), giving 45. Likewise 4→6
        // (270) and 4→0 (315) also give 45.
        edgeRate1 = Mathf.Abs(alpha - beyta) % 180;
        edgeRate2 = Mathf.Abs(gamma - delta) % 180;
        #region
        //優先順位で強制
        if (worldP[6].x <= worldP[0].x)
        {
            // Face on, with p6 at lower left, p0 straight above it and p2 at upper right, both x
            // tests hold and alpha 0 ≤ beyta 45, so the method returns false and the front is
            // shown.
            if (worldP[6].x <= worldP[2].x)
            {
                if (alpha <= beyta)
                {
                    return false;
                }
            }
            else
            {
                // Seen from behind, the square is mirrored: p0 sits above p6 and p2 is to its
                // left. Then alpha = 0 and beyta = 315. 0 ≤ 315 holds, but 0 ≥ 135 does not, so
                // control falls through to return true.
                if (alpha <= beyta && alpha >= beyta - 180f)
                {
                    return false;
                }
            }
        }
        else
        {
            if (worldP[6].x <= worldP[2].x)
            {
                if (alpha >= beyta && alpha >= beyta + 180f)
                {
                    return false;
                }
            }
            else
            {
                if (alpha <= beyta)
                {
                    return false;
                }
            }
        }
        #endregion
        // Any combination not matched above counts as the back side.
        return true;
    }
    /// <summary>
    /// データを取得
    /// </summary>
    void DataSet()
    {

        //画面との座標取得
        for (int i = 0; i < 8; i++)
        {
            // WorldToScreenPoint puts (0, 0) at the screen's lower left, with y growing upward.
            // That is why TransPoint treats the largest y as the top.
            worldP[i] = Camera.current.WorldToScreenPoint(p[i].transform.position);
            // z holds the depth from the camera. Zeroing it makes every Vector3.Distance below a
            // pure on-screen length.
            worldP[i].z = 0;
        }
        //隙間をなくした面積
        realalpha = Vector3.Distance(worldP[0], worldP[2]);
        // Together with realalpha, these are taken before TransPoint overwrites worldP, so they
        // describe the unclipped quad in marker order.
        realbeta = Vector3.Distance(worldP[2], worldP[4]);
        realgamma = Vector3.Distance(worldP[4], worldP[6]);
        realdelta = Vector3.Distance(worldP[6], worldP[0]);
        realp1TOp5 = Vector3.Distance(worldP[0], worldP[4]);
        /*裏に回っていたらfalse*/
        IsBack = BackFunc();
        //多角形化
        TransPoint();
        //絶対座標化
        for (int i = 0; i < 8; i++)
        {
            // Points that TransPoint could not bring onto the border are clamped here to the
            // screen rectangle [0, w] × [0, h].
            worldP[i].x = AbsoluteX(worldP[i]);
            worldP[i].y = AbsoluteY(worldP[i]);
        }
        //多角形の長さ(8角形なので8本)
        for (int i = 0; i < 8; i++)
        {
            // octaLine[i] runs from point i to point i + 1, and the last one closes the ring from
            // 7 back to 0.
            if (i < 7)
            {
                octaLine[i] = Vector3.Distance(worldP[i], worldP[i + 1]);
            }
            else
            {
                octaLine[i] = Vector3.Distance(worldP[i], worldP[0]);
            }
        }
        // These are measured on the rotated, clipped points, so index 0 is now the topmost corner
        // rather than marker p0.
        alpha = Vector3.Distance(worldP[0], worldP[2]);
        beta = Vector3.Distance(worldP[2], worldP[4]);
        gamma = Vector3.Distance(worldP[4], worldP[6]);
        delta = Vector3.Distance(worldP[6], worldP[0]);
        p1TOp5 = Vector3.Distance(worldP[0], worldP[4]);
    }

    /// <summary>
    /// 位置の指定
    /// </summary>
    /// <param name="p">指定する画素の変数</param>
    /// <param name="x">位置x</param>
    /// <param name="y">位置y</param>
    /// <param name="z">位置z</param>
    private void Set4Point(GameObject p, float x, float y, float z)
    {
        // The local position is all that matters for the projection. The zero scale and identity
        // world rotation only affect the marker itself.
        p.transform.localPosition = new Vector3(x, y, z);
        p.transform.localScale = new Vector3(0, 0, 0);
        p.transform.rotation = Quaternion.identity;
    }

    /// <summary>
    /// P
    /// </summary>
    /// <param name="a">a</param>
    /// <param name="b">b</param>
    /// <param name="c">c</param>
    float PPP(float a, float b, float c)
    {
        // Half of a + b + c is the semi-perimeter p that SSS expects; each caller passes the same
        // three sides to both.
        return (a + b + c) / 2.0f;
    }
    /// <summary>
    /// S
    /// </summary>
    private float SSS(float p, float a, float b, float c)
    {
        // Heron's formula. Example: sides 3, 4 and 5 give p = 6 and sqrt(6·3·2·1) = 6. Rounding
        // can make the product slightly negative for a flat triangle, so it is held at zero first.
        return Mathf.Sqrt(Mathf.Max(0f, p * (p - a) * (p - b) * (p - c)));
    }
    /// <summary>
    /// xが０未満だった場合０を返し、ｗより大きかった場合ｗを返し、それ以外はｘを返す
    /// </summary>
    /// <param name="vector3">取得する座標</param>
    /// <returns>必要とする数値</returns>
    private float AbsoluteX(Vector3 vector3)
    {
        // Example with w = 1000: −20 becomes 0, 1040 becomes 1000, and 300 stays 300.
        if (vector3.x < 0f)
        {
            return 0;
        }
        else if (vector3.x > (float)w)
        {
            return (float)w;
        }
        else
        {
            return vector3.x;
        }
    }
    /// <summary>
    /// yが０未満だった場合０を返し、ｈより大きかった場合ｈを返し、それ以外はｙを返す
    /// </summary>
    /// <param name="vector3">取得する座標</param>
    /// <returns>必要とする数値</returns>
    private float AbsoluteY(Vector3 vector3)
    {
        // The same clamp as AbsoluteX, on y against h.
        if (vector3.y < 0f)
        {
            return 0;
        }
        else if (vector3.y > (float)h)
        {
            return (float)h;
        }
        else
        {
            return vector3.y;
        }
    }

    /// <summary>
    /// ２点間の角度を求める
    /// </summary>
    /// <param name="vStart">始めの座標</param>
    /// <param name="vTarget">終わりの座標</param>
    float GetAngle(Vector3 vStart, Vector3 vTarget)
    {
        Vector3 vAngle = vTarget - vStart;
        // The angle is measured clockwise from straight up. The direction (0, 1) gives 0, (1, 0)
        // gives 90 and (0, −1) gives 180. For (−1, 0), atan2 gives 180, which becomes −90 and then
        // 270, so results lie in [0, 360).
        float fAngle = Mathf.Atan2(vAngle.y, vAngle.x) * Mathf.Rad2Deg * -1.0f;
        fAngle = fAngle + 90.0f;
        if (fAngle < 0.0f) fAngle += 360.0f;
        return fAngle;
    }

    /// <summary>
    /// 多角形に置換
    /// </summary>
    private void TransPoint()
    {
        // Works on worldP in screen pixels. It rotates the ring so the topmost corner comes first,
        // then replaces off-screen points with border crossings or covered screen corners, or
        // copies them from resolved neighbours. k and clocou only count and are not read
        // afterwards.
        int k = 0;
        IsPoly = false;
        Vector3[] tempPoint = new Vector3[8];
        Vector3 vec = worldP[0];
        int pos = 0;
        int clocou = 0;
        //注目地点を探す
        //常に画面を切り替わっているやつに対応する
        /*　　　　　　　　　　　４
                            　/\
                              / \　3
                            5/   \
                            /     \
                          6 \      \ 2
                              \     \
                              7\     \
                                \    \
                                  \   \
                             　   0\  \
                                   　\/ \  1
                                        \
        */
        for (int i = 1; i < 8; i++)
        {
            tempPoint[i] = worldP[i];
            // The test uses <=, so a tie goes to the later index. Both markers of a pair share a
            // position, so the odd member wins, and the branches below handle positions 3, 5 and
            // 7. Position 1 leaves the order as it is.
            if (vec.y <= worldP[i].y)
            {
                vec = worldP[i];
                pos = i;
            }
        }
        tempPoint[0] = vec;
        tempPoint[1] = vec;


        // The ring is rotated by whole corner pairs, keeping its cyclic order, so the topmost
        // corner's pair fills slots 0 and 1 and the even/odd pairing stays intact.
        if (pos == 3)
        {
            tempPoint[2] = worldP[4];
            tempPoint[3] = worldP[5];
            tempPoint[4] = worldP[6];
            tempPoint[5] = worldP[7];
            tempPoint[6] = worldP[0];
            tempPoint[7] = worldP[1];
        }
        else if (pos == 5)
        {
            tempPoint[2] = worldP[6];
            tempPoint[3] = worldP[7];
            tempPoint[4] = worldP[0];
            tempPoint[5] = worldP[1];
            tempPoint[6] = worldP[2];
            tempPoint[7] = worldP[3];
        }
        else if (pos == 7)
        {
            tempPoint[2] = worldP[0];
            tempPoint[3] = worldP[1];
            tempPoint[4] = worldP[2];
            tempPoint[5] = worldP[3];
            tempPoint[6] = worldP[4];
            tempPoint[7] = worldP[5];
        }

        for (int j = 0; j < 8; j++)
        {
            IsWaste[j] = false;
            worldP[j] = tempPoint[j];
            IsIn[j] = true;
            // The bounds are inclusive, so a point lying exactly on the screen border is also
            // treated as outside and clipped.
            if (worldP[j].x <= 0f || worldP[j].x >= w || worldP[j].y <= 0f || worldP[j].y >= h)
            {
                clocou++;
                IsPoly = true;
                IsIn[j] = false;
            }
        }
        if (IsPoly)//そとのどこかがでる
        {
            /*0=p4　1=p3　2=p7　3=p1*/
            Vector3[] Point = new Vector3[4];
            // These are the screen corners going clockwise from top left in screen coordinates, so
            // Point[k] to Point[k + 1] are the top, right, bottom and left borders.
            Point[0] = new Vector3(0f, h);
            Point[1] = new Vector3(w, h);
            Point[2] = new Vector3(w, 0f);
            Point[3] = new Vector3(0f, 0f);
            Vector3 result = new Vector3(0f, 0f);

            /*相似計算*/
            for (int i = 0; i < 8; i++)/*８で出た場合*/
            {
                // x = −1 is the "not found" marker from Similarity. No real crossing on a screen
                // border can have negative x, so the marker is unambiguous.
                result.x = -1f;
                // The borders are tried in the order top, right, bottom, left, and the first one
                // that yields a crossing wins.
                if (worldP[i].y >= h && result.x == -1f)/*画面上が出た場合*/
                {
                    // An even index is the first member of its corner pair, so it is clipped along
                    // the edge from the previous corner. An odd index is clipped along the edge to
                    // the next corner, wrapping between 0 and 7.
                    if (i % 2 == 0)/*８角形の頂点座標は２の倍数と０が出ているとき*/
                    {
                        if (i != 0)
                        {
                            result = Similarity(worldP[i], worldP[i - 1], Point[0], Point[1]);
                        }
                        else
                        {
                            result = Similarity(worldP[0], worldP[7], Point[0], Point[1]);
                        }
                    }
                    else
                    {
                        if (i != 7)
                        {
                            result = Similarity(worldP[i], worldP[i + 1], Point[0], Point[1]);
                        }
                        else
                        {
                            result = Similarity(worldP[7], worldP[0], Point[0], Point[1]);
                        }
                    }
                }
                if (worldP[i].x >= w && result.x == -1f)/*画面右がでた場合*/
                {
                    if (i % 2 == 0)/*８角形の頂点座標は２の倍数と０が出ているとき*/
                    {
                        if (i != 0)
                        {
                            result = Similarity(worldP[i], worldP[i - 1], Point[1], Point[2]);
                        }
                        else
                        {
                            result = Similarity(worldP[0], worldP[7], Point[1], Point[2]);
                        }
                    }
                    else
                    {
                        if (i != 7)
                        {
                            result = Similarity(worldP[i], worldP[i + 1], Point[1], Point[2]);
                        }
                        else
                        {
                            result = Similarity(worldP[7], worldP[0], Point[1], Point[2]);
                        }
                    }
                }
                if (worldP[i].y <= 0f && result.x == -1f)/*画面下がでた場合*/
                {
                    if (i % 2 == 0)/*８角形の頂点座標は２の倍数と０が出ているとき*/
                    {
                        if (i != 0)
                        {
                            result = Similarity(worldP[i], worldP[i - 1], Point[2], Point[3]);
                        }
                        else
                        {
                            result = Similarity(worldP[0], worldP[7], Point[2], Point[3]);
                        }
                    }
                    else
                    {
                        if (i != 7)
                        {
                            result = Similarity(worldP[i], worldP[i + 1], Point[2], Point[3]);
                        }
                        else
                        {
                            result = Similarity(worldP[7], worldP[0], Point[2], Point[3]);
                        }
                    }
                }
                if (worldP[i].x <= 0f && result.x == -1f)/*画面左がでた場合*/
                {
                    if (i % 2 == 0)/*８角形の頂点座標は２の倍数と０が出ているとき*/
                    {
                        if (i != 0)
                        {
                            result = Similarity(worldP[i], worldP[i - 1], Point[3], Point[0]);
                        }
                        else
                        {
                            result = Similarity(worldP[0], worldP[7], Point[3], Point[0]);
                        }
                    }
                    else
                    {
                        if (i != 7)
                        {
                            result = Similarity(worldP[i], worldP[i + 1], Point[3], Point[0]);
                        }
                        else
                        {
                            result = Similarity(worldP[7], worldP[0], Point[3], Point[0]);
                        }
                    }
                }
                // Crossings are written to tempPoint, so later iterations still clip against the
                // original worldP positions.
                if (worldP[i].x <= 0f || worldP[i].x >= w || worldP[i].y <= 0f || worldP[i].y >= h)
                {
                    if (result.x != -1)
                    {
                        tempPoint[i] = result;
                        k++;
                    }
                    else
                    {
                        // When no border crossing exists, for example because the edge's other end
                        // is also off screen, the point is marked for the corner and neighbour
                        // passes below.
                        IsWaste[i] = true;
                    }
                }
            }

            /*頂点の内側判定*/
            bool[] IsVertex = new bool[4];
            for (int i = 0; i < 4; i++)
            {
                tempVertex[i].isa = false;
                tempVertex[i].isb = false;
                tempVertex[i].isc = false;
                tempVertex[i].isd = false;
                IsVertex[i] = false;
                // a to d hold, for each of the corners 0, 2, 4 and 6, the direction toward the
                // screen corners top left, top right, bottom right and bottom left.
                tempVertex[i].a = GetAngle(worldP[i * 2], Point[0]);
                tempVertex[i].b = GetAngle(worldP[i * 2], Point[1]);
                tempVertex[i].c = GetAngle(worldP[i * 2], Point[2]);
                tempVertex[i].d = GetAngle(worldP[i * 2], Point[3]);
            }
            //p1 p3 p7 p5
            tempVertex[0].Left = GetAngle(worldP[0], worldP[2]);    tempVertex[0].Right = GetAngle(worldP[0], worldP[6]);
            // As for corner 0, Left points to the next corner and Right to the previous one, so
            // the quad's inside lies between these two directions.
            tempVertex[1].Left = GetAngle(worldP[2], worldP[4]);    tempVertex[1].Right = GetAngle(worldP[2], worldP[0]);
            tempVertex[2].Left = GetAngle(worldP[4], worldP[6]);    tempVertex[2].Right = GetAngle(worldP[4], worldP[2]);
            tempVertex[3].Left = GetAngle(worldP[6], worldP[0]);    tempVertex[3].Right = GetAngle(worldP[6], worldP[4]);
            // VertexFunc shifts some of these angles by −360 so the Left-to-Right span can be
            // compared without wrapping past 0.
            VertexFunc(worldP[0].x, worldP[2].x, worldP[6].x, 0);
            VertexFunc(worldP[2].x, worldP[4].x, worldP[0].x, 1);
            VertexFunc(worldP[4].x, worldP[6].x, worldP[2].x, 2);
            VertexFunc(worldP[6].x, worldP[0].x, worldP[4].x, 3);

            for (int i = 0; i < 4; i++)
            {
                // A screen corner counts as inside this corner's wedge only when its angle is
                // strictly between Left and Right. Equal angles fail.
                if (tempVertex[i].Left < tempVertex[i].a
                 && tempVertex[i].Right > tempVertex[i].a)
                {
                    tempVertex[i].isa = true;
                }
                if (tempVertex[i].Left < tempVertex[i].b
                 && tempVertex[i].Right > tempVertex[i].b)
                {
                    tempVertex[i].isb = true;
                }
                if (tempVertex[i].Left < tempVertex[i].c
                 && tempVertex[i].Right > tempVertex[i].c)
                {
                    tempVertex[i].isc = true;
                }
                if (tempVertex[i].Left < tempVertex[i].d
                 && tempVertex[i].Right > tempVertex[i].d)
                {
                    tempVertex[i].isd = true;
                }
            }
            // A screen corner covered by the projected quad lies inside all four corner wedges. It
            // then becomes a vertex of the clipped shape.
            if (tempVertex[0].isa && tempVertex[1].isa && tempVertex[2].isa && tempVertex[3].isa) { IsVertex[0] = true; }
            if (tempVertex[0].isb && tempVertex[1].isb && tempVertex[2].isb && tempVertex[3].isb) { IsVertex[1] = true; }
            if (tempVertex[0].isc && tempVertex[1].isc && tempVertex[2].isc && tempVertex[3].isc) { IsVertex[2] = true; }
            if (tempVertex[0].isd && tempVertex[1].isd && tempVertex[2].isd && tempVertex[3].isd) { IsVertex[3] = true; }


            /*位置決定*/
            for (int i = 0; i < 8; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Each covered screen corner goes to the first wasted point, in index order,
                    // that lies beyond it. Clearing both flags ensures that a corner is used once
                    // and a point is filled once.
                    if (IsVertex[j])
                    {
                        if (IsWaste[i])
                        {
                            if (j == 0)
                            {//0はp4
                                // For the top-left corner, "beyond" means left of x = 0 or above y
                                // = h. The other three branches mirror this for their corners.
                                if (tempPoint[i].x < Point[j].x || tempPoint[i].y > Point[j].y)
                                {
                                    tempPoint[i] = Point[j];
                                    IsWaste[i] = false;
                                    IsVertex[j] = false;
                                }
                            }
                            else if (j == 1)
                            {//1はp3
                                if (tempPoint[i].x > Point[j].x || tempPoint[i].y > Point[j].y)
                                {
                                    tempPoint[i] = Point[j];
                                    IsWaste[i] = false;
                                    IsVertex[j] = false;
                                }
                            }
                            else if (j == 2)
                            {//2はp7
                                if (tempPoint[i].x > Point[j].x || tempPoint[i].y < Point[j].y)
                                {
                                    tempPoint[i] = Point[j];
                                    IsWaste[i] = false;
                                    IsVertex[j] = false;
                                }
                            }
                            else
                            {//3はp1
                                if (tempPoint[i].x < Point[j].x || tempPoint[i].y < Point[j].y)
                                {
                                    tempPoint[i] = Point[j];
                                    IsWaste[i] = false;
                                    IsVertex[j] = false;
                                }
                            }
                        }
                    }
                }

            }
            /*周りの座標から決定*/
            for (int i = 0; i < 8; i++)
            {
                if (!IsIn[i])//画面外にいるとき
                {
                    // IsWaste stays set after a copy, so a point filled here is never used as a
                    // source for a later one. The search tries the pair partner and nearby
                    // neighbours first, in a fixed order per index.
                    if (IsWaste[i])
                    {
                        if (i == 0)
                        {
                            if (!IsWaste[i + 1])
                            {
                                tempPoint[i] = tempPoint[i + 1];
                            }
                            else if (!IsWaste[7])
                            {
                                tempPoint[i] = tempPoint[7];
                            }
                            else if (!IsWaste[i + 2])
                            {
                                tempPoint[i] = tempPoint[i + 2];
                            }
                            else if (!IsWaste[6])
                            {
                                tempPoint[i] = tempPoint[6];
                            }
                            else if (!IsWaste[i + 3])
                            {
                                tempPoint[i] = tempPoint[i + 3];
                            }
                            else if (!IsWaste[5])
                            {
                                tempPoint[i] = tempPoint[5];
                            }
                            else if (!IsWaste[i + 4])
                            {
                                tempPoint[i] = tempPoint[i + 4];
                            }
                        }
                        else if (i == 1)
                        {
                            if (!IsWaste[i - 1])
                            {
                                tempPoint[i] = tempPoint[i - 1];
                            }
                            else if (!IsWaste[i + 1])
                            {
                                tempPoint[i] = tempPoint[i + 1];
                            }
                            else if (!IsWaste[7])
                            {
                                tempPoint[i] = tempPoint[7];
                            }
                            else if (!IsWaste[i + 2])
                            {
                                tempPoint[i] = tempPoint[i + 2];
                            }
                            else if (!IsWaste[6])
                            {
                                tempPoint[i] = tempPoint[6];
                            }
                            else if (!IsWaste[i + 3])
                            {
                                tempPoint[i] = tempPoint[i + 3];
                            }
                            else if (!IsWaste[5])
                            {
                                tempPoint[i] = tempPoint[5];
                            }
                        }
                        else if (i == 2)
                        {
                            if (!IsWaste[i + 1])
                            {
                                tempPoint[i] = tempPoint[i + 1];
                            }
                            else if (!IsWaste[i - 1])
                            {
                                tempPoint[i] = tempPoint[i - 1];
                            }
                            else if (!IsWaste[i + 2])
                            {
                                tempPoint[i] = tempPoint[i + 2];
                            }
                            else if (!IsWaste[i - 2])
                            {
                                tempPoint[i] = tempPoint[i - 2];
                            }
                            else if (!IsWaste[i + 3])
                            {
                                tempPoint[i] = tempPoint[i + 3];
                            }
                            else if (!IsWaste[7])
                            {
                                tempPoint[i] = tempPoint[7];
                            }
                            else if (!IsWaste[i + 4])
                            {
                                tempPoint[i] = tempPoint[i + 4];
                            }
                        }
                        else if (i == 3)
                        {
                            if (!IsWaste[i - 1])
                            {
                                tempPoint[i] = tempPoint[i - 1];
                            }
                            else if (!IsWaste[i + 1])
                            {
                                tempPoint[i] = tempPoint[i + 1];
                            }
                            else if (!IsWaste[i - 2])
                            {
                                tempPoint[i] = tempPoint[i - 2];
                            }
                            else if (!IsWaste[i + 2])
                            {
                                tempPoint[i] = tempPoint[i + 2];
                            }
                            else if (!IsWaste[i - 3])
                            {
                                tempPoint[i] = tempPoint[i - 3];
                            }
                            else if (!IsWaste[i + 3])
                            {
                                tempPoint[i] = tempPoint[i + 3];
                            }
                            else if (!IsWaste[7])
                            {
                                tempPoint[i] = tempPoint[7];
                            }
                        }
                        else if (i == 4)
                        {
                            if (!IsWaste[i + 1])
                            {
                                tempPoint[i] = tempPoint[i + 1];
                            }
                            else if (!IsWaste[i - 1])
                            {
                                tempPoint[i] = tempPoint[i - 1];
                            }
                            else if (!IsWaste[i + 2])
                            {
                                tempPoint[i] = tempPoint[i + 2];
                            }
                            else if (!IsWaste[i - 2])
                            {
                                tempPoint[i] = tempPoint[i - 2];
                            }
                            else if (!IsWaste[i + 3])
                            {
                                tempPoint[i] = tempPoint[i + 3];
                            }
                            else if (!IsWaste[i - 3])
                            {
                                tempPoint[i] = tempPoint[i - 3];
                            }
                            else if (!IsWaste[0])
                            {
                                tempPoint[i] = tempPoint[0];
                            }
                        }
                        else if (i == 5)
                        {
                            if (!IsWaste[i - 1])
                            {
                                tempPoint[i] = tempPoint[i - 1];
                            }
                            else if (!IsWaste[i + 1])
                            {
                                tempPoint[i] = tempPoint[i + 1];
                            }
                            else if (!IsWaste[i - 2])
                            {
                                tempPoint[i] = tempPoint[i - 2];
                            }
                            else if (!IsWaste[i + 2])
                            {
                                tempPoint[i] = tempPoint[i + 2];
                            }
                            else if (!IsWaste[i - 3])
                            {
                                tempPoint[i] = tempPoint[i - 3];
                            }
                            else if (!IsWaste[0])
                            {
                                tempPoint[i] = tempPoint[0];
                            }
                            else if (!IsWaste[i - 4])
                            {
                                tempPoint[i] = tempPoint[i - 4];
                            }
                        }
                        else if (i == 6)
                        {
                            if (!IsWaste[i + 1])
                            {
                                tempPoint[i] = tempPoint[i + 1];
                            }
                            else if (!IsWaste[i - 1])
                            {
                                tempPoint[i] = tempPoint[i - 1];
                            }
                            else if (!IsWaste[0])
                            {
                                tempPoint[i] = tempPoint[0];
                            }
                            else if (!IsWaste[i - 2])
                            {
                                tempPoint[i] = tempPoint[i - 2];
                            }
                            else if (!IsWaste[1])
                            {
                                tempPoint[i] = tempPoint[1];
                            }
                            else if (!IsWaste[i - 3])
                            {
                                tempPoint[i] = tempPoint[i - 3];
                            }
                            else if (!IsWaste[2])
                            {
                                tempPoint[i] = tempPoint[2];
                            }
                        }
                        else if (i == 7)
                        {
                            if (!IsWaste[i - 1])
                            {
                                tempPoint[i] = tempPoint[i - 1];
                            }
                            else if (!IsWaste[0])
                            {
                                tempPoint[i] = tempPoint[0];
                            }
                            else if (!IsWaste[i - 2])
                            {
                                tempPoint[i] = tempPoint[i - 2];
                            }
                            else if (!IsWaste[1])
                            {
                                tempPoint[i] = tempPoint[1];
                            }
                            else if (!IsWaste[i - 3])
                            {
                                tempPoint[i] = tempPoint[i - 3];
                            }
                            else if (!IsWaste[2])
                            {
                                tempPoint[i] = tempPoint[2];
                            }
                            else if (!IsWaste[i - 4])
                            {
                                tempPoint[i] = tempPoint[i - 4];
                            }
                        }
                    }
                    // Only off-screen points are rewritten. A point whose searched neighbours are
                    // all unresolved keeps its original position, which DataSet then clamps to the
                    // screen.
                    worldP[i] = tempPoint[i];
                }

            }


        }

    }
    /// <summary>
    /// 頂点の角度を中心の位置に合わせて補正
    /// </summary>
    void VertexFunc(float center, float left, float right, int i)
    {
        // The wedge check runs only when the next corner (left) lies to the left of this corner.
        // In that case, directions toward points left of this corner, which fall in (180, 360),
        // become negative. Screen corners a and d sit at x = 0 and b and c at x = w, so each is
        // shifted only when it lies left of the center.
        if (center > left)
        { tempVertex[i].Left -= 360; if (center > 0) { tempVertex[i].a -= 360; tempVertex[i].d -= 360; }
                                     if (center > w) { tempVertex[i].b -= 360; tempVertex[i].c -= 360; }
                                     if (center > right)tempVertex[i].Right -= 360; }
    }

    /// <summary>
    /// 相似計算
    /// </summary>
    Vector3 Similarity(Vector3 P1, Vector3 P2, Vector3 VA, Vector3 VB)
    {
        Vector3 result = new Vector3();
        float r;
        float s;
        // bunbo is the 2D cross product of the two directions and is 0 when the segments are
        // parallel, hence the early return.
        float bunbo = (VB.y - VA.y) * (P2.x - P1.x) - (VB.x - VA.x) * (P2.y - P1.y);
        if (bunbo == 0)
        {
            result.x = -1;
            return result;
        }
        float bunshiA = (VB.x - VA.x) * (P1.y - VA.y) - (VB.y - VA.y) * (P1.x - VA.x);
        float bunshiB = (P2.x - P1.x) * (P1.y - VA.y) - (P2.y - P1.y) * (P1.x - VA.x);
        // r is the position along P1→P2 and s along VA→VB. Example: P1 = (100, 600), P2 = (100,
        // 400) and the top border from (0, 500) to (800, 500) give bunbo = 160000, bunshiA = 80000
        // and bunshiB = 20000. That makes r = 0.5 and s = 0.125.
        r = bunshiA / bunbo;
        s = bunshiB / bunbo;
        // Both parameters must lie in [0, 1], so the crossing lies on both segments, not on their
        // extensions.
        if (r < 0 || r > 1 || s < 0 || s > 1)
        {
            result.x = -1;
            return result;
        }
        // Both numerators are 0 when the segments lie on one line, where no single crossing
        // exists.
        if (bunshiA == 0 && bunshiB == 0)
        {
            result.x = -1;
            return result;
        }
        // In the example above, this gives (100, 600 + 0.5 × −200) = (100, 500), the point where
        // the edge meets the top border.
        result.x = P1.x + r * (P2.x - P1.x);
        result.y = P1.y + r * (P2.y - P1.y);
        result.z = 0;
        return result;
    }


    /// <summary>
    /// 頂点判定の仮置き場
    /// </summary>
    private class TempVertex
    {
        /// <summary>
        /// 始まりの角度と終わりの隅数
        /// </summary>
        public float a, b, c, d, Left, Right;
        /// <summary>
        /// Each flag is set when the matching a to d angle lies strictly between Left and Right for
        /// this corner. TransPoint clears the flags before every use.
        /// </summary>
        public bool isa, isb, isc, isd;
    }
}
