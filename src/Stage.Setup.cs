/*
 * Sets up a stage board and holds the stage's event queue and hook delegates. Initialize zeroes
 * flags, timers and static counters and resets history, then clears the board. InitStageObjects
 * colours the random jewels first, then resolves random chain lock and Gatpa colours, then places
 * thief slots or calls InitBoss, depending on the mission type. Jewel colouring uses the judge's
 * line sequences and its Query check, trying one colour at a time, to keep ready matches off the
 * starting board. Boundary and magic-glove markers are pooled objects that go back to flyweights
 * before they are rebuilt, and PumpEvent adds a Match whenever the event queue drains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public partial class Stage : MonoBehaviour {
    /// <summary>
    /// Read-only view of _bombTime; this property never sets it.
    /// </summary>
    public int bombTime
    {
        get
        {
            return _bombTime;
        }
    }

    /// <summary>
    /// Puts the stage back to a start state: turn flags and warning/alpha timers return to their
    /// initial values, shared counters are zeroed and the history is reset, all before RemoveAll
    /// clears the board.
    /// </summary>
    public void Initialize()
    {
        _isRefreshed = false;
        isFinished = false;
        isPartyTime = false;
        isRemainBlockBanging = false;
        makeHoneyTurn = true;

        _isAlphaRising = false;

        _warnSound = false;

        // These counters are reached through the type, so every stage shares them; without this
        // reset, counts from a previous stage would carry over.
        Jewel.readyCount = 0;
        Jewel.cupCakeCountA = 0;
        Jewel.cupCakeCountB = 0;
        Jewel.cupCakeCountC = 0;
        BaseHold.jellyCount = 0;
        BaseHold.maxJellyCount = 0;

        hyperBangCount = 0;
        _warningTime = 0f;
        _warningValue = 0f;
        _alphaTime = 0f;
        _alphaValue = 0f;

        _history.Init();

        RemoveAll();
    }

    /// <summary>
    /// Builds a count grid for thief placement. For each cell holding a ThiefWall, each of its
    /// thief neighbours that also holds a ThiefWall gets one added at its posX/posY, so a cell's
    /// count is how many wall cells list it as a thief neighbour. Example: if three wall cells each
    /// return wall cell C from CollectNeighborsForThief, C ends at 3. Returns null when the grid is
    /// not built.
    /// </summary>
    public int[][] GetPseudoMapForThief()
    {
        if (_baseholds == null)
        {
            return null;
        }

        // Nine columns, each MAX_BASE_HEIDHT long, indexed [x][y] like _baseholds; a cell that no
        // wall cell lists stays 0.
        var ret = new int[][]{ new int[MAX_BASE_HEIDHT], new int[MAX_BASE_HEIDHT], new int[MAX_BASE_HEIDHT], new int[MAX_BASE_HEIDHT], new int[MAX_BASE_HEIDHT], new int[MAX_BASE_HEIDHT], new int[MAX_BASE_HEIDHT], new int[MAX_BASE_HEIDHT], new int[MAX_BASE_HEIDHT] };

        for (int x = 0; x < _baseholds.Length; ++x)
        {
            for (int y = 0; y < _baseholds[x].Length; ++y)
            {
                var ientity  = _baseholds[x][y];
                if (ientity != null && ientity.ContainObject(Fly.Indexer.ThiefWall) == true)
                {
                    var neighbors = ientity.CollectNeighborsForThief();
                    foreach (var n in neighbors)
                    {
                        if (n != null && n.ContainObject(Fly.Indexer.ThiefWall) == true)
                        {
                            ret[n.posX][n.posY]++;
                        }
                    }
                    neighbors.Clear();
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Picks thief slots from the wall counts and equips them. Cells go into large, middle and
    /// small candidate lists by count. The mission targets then choose a layout: one large slot
    /// with middles and smalls kept off it and off each other, or middles with smalls, or smalls
    /// alone. Targets A/B/C use EquipThiefA/B/C, and D/E/F with EquipThiefD/E/F are used only when
    /// A, B and C are all zero. Each pick uses UnityEngine.Random, so layouts can differ from run
    /// to run.
    /// </summary>
    public void CalculateThiefArea()
    {
        Logger.Log("CalculateThiefArea");
        var countMap = GetPseudoMapForThief();
        var lstLargeArea = new List<BaseHold>();
        var lstMiddleArea = new List<BaseHold>();
        var lstSmallArea = new List<BaseHold>();
        // Count-grid columns and rows that lie outside the real board are skipped, so the fixed
        // nine-column grid never indexes past _baseholds.
        for (int i = 0; i < countMap.Length; ++i)
        {
            if (i < 0 || i >= baseholds.Length)
            {
                continue;
            }

            for (int j = 0; j < countMap[i].Length; ++j)
            {
                if (j < 0 || j >= baseholds[i].Length)
                {
                    continue;
                }
                // One cell can join several lists. Example: count 20 with six ThiefWall cells
                // among CollectNeighbors joins large, middle and small; count 7 with five such
                // cells joins only small; count 0 joins none.
                var count = countMap[i][j];
                if (count >= 19)
                {
                    lstLargeArea.Add(_baseholds[i][j]);
                }
                // A middle candidate needs a count of at least 7 and also at least six
                // wall-bearing cells from a separate CollectNeighbors query.
                if (count >= 7)
                {
                    var nei = _baseholds[i][j].CollectNeighbors();
                    var cnt = 0;
                    foreach (var entity in nei)
                    {
                        if (entity != null && entity.ContainObject(Fly.Indexer.ThiefWall) == true)
                        {
                            cnt++;
                        }
                    }
                    nei = null;

                    if (cnt >= 6)
                    {
                        lstMiddleArea.Add(_baseholds[i][j]);
                    }
                }
                if (count >= 1)
                {
                    lstSmallArea.Add(_baseholds[i][j]);
                }
            }
        }
        Logger.Log("lstLargeArea.Count = " + lstLargeArea.Count + ", lstMiddleArea = " + lstMiddleArea.Count + ", lstSmallArea = " + lstSmallArea.Count);
        countMap = null;

        // Targets come from mission info and are clamped, so a negative value acts as 0.
        var targetLargeAreaCount = Mathf.Max(Scoreboard.instance.GetMissionInfo(DashboardKey.ThiefCountA), 0);
        var targetMiddleAreaCount = Mathf.Max(Scoreboard.instance.GetMissionInfo(DashboardKey.ThiefCountB), 0);
        var targetSmallAreaCount = Mathf.Max(Scoreboard.instance.GetMissionInfo(DashboardKey.ThiefCountC), 0);
        var targetLargeAreaCount2 = Mathf.Max(Scoreboard.instance.GetMissionInfo(DashboardKey.ThiefCountD), 0);
        var targetMiddleAreaCount2 = Mathf.Max(Scoreboard.instance.GetMissionInfo(DashboardKey.ThiefCountE), 0);
        var targetSmallAreaCount2 = Mathf.Max(Scoreboard.instance.GetMissionInfo(DashboardKey.ThiefCountF), 0);
        // A target larger than its candidate list is shown on the map tool label and logged as an
        // error, but placement still runs, and that layout may then equip nothing.
        if (targetLargeAreaCount > lstLargeArea.Count || targetMiddleAreaCount > lstMiddleArea.Count || targetSmallAreaCount > lstSmallArea.Count ||
            targetLargeAreaCount2 > lstLargeArea.Count || targetMiddleAreaCount2 > lstMiddleArea.Count || targetSmallAreaCount2 > lstSmallArea.Count)
        {
            if (MapInfoTool.instance)
            {
                MapInfoTool.instance.SetDescLabel("Initializing failure","Please check mission objectives.");
            }
            Logger.Log("lstLargeArea.Count = " + lstLargeArea.Count + ", lstMiddleArea.Count = " + lstMiddleArea.Count + ", lstSmallArea.Count = " + lstSmallArea.Count);
            Logger.LogError("objective is wrong.");
        }

        // temp holds cells already claimed by the large slot and by the chosen middles, so later
        // middles are not placed against them.
        var isEquipped = false;
        BaseHold large = null;
        var temp = new List<BaseHold>();
        var dureMiddles = new List<BaseHold>();
        var duraSmalls = new List<BaseHold>();

        Logger.Log("thiefCountA = " + targetLargeAreaCount + ", thiefCountB = " + targetMiddleAreaCount + ", thiefCountC = " + targetSmallAreaCount);
        Logger.Log("thiefCountD = " + targetLargeAreaCount2 + ", thiefCountE = " + targetMiddleAreaCount2 + ", thiefCountF = " + targetSmallAreaCount2);
        // Set one wins whenever any of A/B/C is positive; set two is read only in the else branch.
        if(targetLargeAreaCount > 0 || targetMiddleAreaCount > 0 || targetSmallAreaCount > 0){
            // Each pass tries one random large candidate. On success the loop breaks with large
            // set; on failure that candidate is removed and another is tried. If the list runs
            // out, large ends null and nothing from this set is equipped. Only one large slot is
            // ever placed, even when the A target is above 1.
            if (targetLargeAreaCount > 0) {
                while (lstLargeArea.Count > 0)
                {
                    var rndLargeAreaIdx = UnityEngine.Random.Range(0, lstLargeArea.Count);
                    large = lstLargeArea[rndLargeAreaIdx];

                    HashSet<BaseHold> large_neighbors = lstLargeArea[rndLargeAreaIdx].CollectNeighborsForThief();

                    // The lists are rebuilt for each large candidate, so a failed try leaves
                    // nothing behind.
                    dureMiddles.Clear();
                    temp.Clear();
                    duraSmalls.Clear();

                    //중형 선작업
                    temp.Add(large);
                    // The large cell and its thief neighbours are claimed before any middle is
                    // chosen.
                    temp.AddRange(large_neighbors);
                    if (targetMiddleAreaCount > 0)
                    {
                        // Middles are taken greedily in list order. A candidate is skipped if it
                        // is already claimed or if any of its CollectNeighbors is claimed;
                        // otherwise its neighbours are claimed and it is kept.
                        foreach (var entity in lstMiddleArea)
                        {
                            if (entity == large || temp.Contains(entity) == true)
                            {
                                continue;
                            }

                            isEquipped = false;
                            var neighbors = entity.CollectNeighbors();
                            foreach (var position in neighbors)
                            {
                                if (temp.Contains(position) == true)
                                {
                                    isEquipped = true;
                                    break;
                                }
                            }
                            if (isEquipped == false)
                            {
                                temp.AddRange(neighbors);
                                dureMiddles.Add(entity);
                            }
                            neighbors = null;
                        }
                    }
                    //소형 선작업
                    if (targetSmallAreaCount > 0)
                    {
                        // Here smalls exclude only the large cell and its thief neighbours; cells
                        // near the kept middles are removed after the middles are trimmed.
                        foreach (var entity in lstSmallArea)
                        {
                            if (entity == large || large_neighbors.Contains(entity) == true)
                            {
                                continue;
                            }
                            duraSmalls.Add(entity);
                        }
                    }

                    large_neighbors.Clear();

                    //중형 삭제
                    if (dureMiddles.Count >= targetMiddleAreaCount)
                    {
                        while (dureMiddles.Count > targetMiddleAreaCount)
                        {
                            var ridx = UnityEngine.Random.Range(0, dureMiddles.Count);
                            Logger.Log("middles.Count = " + dureMiddles.Count + "i = " + ridx);
                            dureMiddles.RemoveAt(ridx);
                        }

                        // 중형각에 인접한 위치는 소형에서 미리 제거
                        foreach (var middle in dureMiddles)
                        {
                            if (duraSmalls.Contains(middle) == true)
                            {
                                duraSmalls.Remove(middle);
                            }

                            var neighbors = middle.CollectNeighbors();
                            foreach (var n in neighbors)
                            {
                                if (duraSmalls.Contains(n) == true)
                                {
                                    duraSmalls.Remove(n);
                                }
                            }
                            neighbors = null;
                        }

                        //소형 삭제
                        if (duraSmalls.Count >= targetSmallAreaCount)
                        {
                            while (duraSmalls.Count > targetSmallAreaCount)
                            {
                                var ridx = UnityEngine.Random.Range(0, duraSmalls.Count);
                                duraSmalls.RemoveAt(ridx);
                            }
                            break;
                        }
                        else // 실패했기 때문에 차근(대형)해서 제거하고 다시 시도
                        {
                            large = null;
                            lstLargeArea.RemoveAt(rndLargeAreaIdx);
                        }
                    }
                    else // 실패했기 때문에 차근(대형)해서 제거하고 다시 시도
                    {
                        large = null;
                        lstLargeArea.RemoveAt(rndLargeAreaIdx);
                    }
                }//while

                temp.Clear();


                //대형
                if (large != null)
                { // 시도한 결과 중형,소형이 다 맞으면 그대로 유지
                    large.EquipThiefA();    // 대형 장착
                    for (int i = 0 ; i < dureMiddles.Count ; i++)
                    {
                        dureMiddles[i].EquipThiefB(0);    // 중형 장착
                    }
                    //소형
                    for (int i = 0 ; i < duraSmalls.Count ; i++) {
                        duraSmalls[i].EquipThiefC(0);    // 소형 장착
                    }
                }
            }
            //소,중(-대)(-)(-)인 경우
            // 중형 및 소형 여부 판단해서 배치 
            else if (targetMiddleAreaCount > 0) {
                foreach (var entity in lstMiddleArea)
                {
                    if (temp.Contains(entity) == false)
                    {
                        isEquipped = false;
                        var neighbors = entity.CollectNeighbors();
                        foreach (var position in neighbors)
                        {
                            if (temp.Contains(position) == true)
                            {
                                isEquipped = true;
                                break;
                            }
                        }
                        if (isEquipped == false)
                        {
                            temp.AddRange(neighbors);
                            dureMiddles.Add(entity);
                        }
                        neighbors = null;
                    }
                }
                temp.Clear();
                //소형 선작업
                if (targetSmallAreaCount > 0) {
                    foreach (var entity in lstSmallArea)
                    {
                        if (entity != null)
                        {
                            duraSmalls.Add(entity);
                        }
                    }
                }

                //중형 삭제
                if (dureMiddles.Count >= targetMiddleAreaCount)
                {
                    while (dureMiddles.Count > targetMiddleAreaCount)
                    {
                        var ridx = UnityEngine.Random.Range(0, dureMiddles.Count);
                        dureMiddles.RemoveAt(ridx);
                    }

                    // 중형각에 인접한 위치는 소형에서 미리 제거
                    foreach (var middle in dureMiddles)
                    {
                        if (duraSmalls.Contains(middle) == true)
                        {
                            duraSmalls.Remove(middle);
                        }

                        var neighbors = middle.CollectNeighbors();
                        foreach (var n in neighbors)
                        {
                            if (duraSmalls.Contains(n) == true)
                            {
                                duraSmalls.Remove(n);
                            }
                        }
                        neighbors = null;
                    }

                    //소형 삭제
                    if (duraSmalls.Count >= targetSmallAreaCount)
                    {
                        while (duraSmalls.Count > targetSmallAreaCount)
                        {
                            var ridx = UnityEngine.Random.Range(0, duraSmalls.Count);
                            duraSmalls.RemoveAt(ridx);
                        }
                    }
                    else // 실패했기 때문에 총삭제
                    {
                        // This branch needs a positive middle target, so an emptied list can never
                        // equal it, and the smalls are not equipped either.
                        dureMiddles.Clear();
                    }
                }
                // Middles and smalls are equipped together or not at all.
                if (dureMiddles.Count == targetMiddleAreaCount)
                { // 시도한 결과 중형,소형이 다 맞으면 그대로 유지
                    //중형
                    for (int i = 0 ; i < dureMiddles.Count ; i++)
                    {
                        dureMiddles[i].EquipThiefB(0);    // 중형 장착
                    }
                    //소형
                    for (int i = 0 ; i < duraSmalls.Count ; i++) {
                        duraSmalls[i].EquipThiefC(0);    // 소형 장착
                    }
                }
            }
            else if (targetSmallAreaCount > 0){
                // Random candidates are dropped until the target is met. If there were fewer
                // candidates than the target, the check below fails and no small slot is equipped.
                while (lstSmallArea.Count > targetSmallAreaCount)
                {
                    var ridx = UnityEngine.Random.Range(0, lstSmallArea.Count);
                    lstSmallArea.RemoveAt(ridx);
                }

                if (lstSmallArea.Count == targetSmallAreaCount)
                {
                    for (int i = 0 ; i < lstSmallArea.Count ; i++)
                    {
                        lstSmallArea[i].EquipThiefC(0);    // 소형 장착
                    }
                }
            }
        }
        else if (targetLargeAreaCount2 > 0 || targetMiddleAreaCount2 > 0 || targetSmallAreaCount2 > 0)
        {
            // Same steps as set one, using the D/E/F targets and EquipThiefD/E/F; this runs only
            // when A, B and C all clamp to 0.
            if (targetLargeAreaCount2 > 0)
            {
                // Same retry loop as set one: a random large candidate is kept only if the middle
                // and small targets can both be met around it.
                while (lstLargeArea.Count > 0)
                {
                    var rndLargeAreaIdx = UnityEngine.Random.Range(0, lstLargeArea.Count);
                    large = lstLargeArea[rndLargeAreaIdx];

                    HashSet<BaseHold> large_neighbors = lstLargeArea[rndLargeAreaIdx].CollectNeighborsForThief();

                    dureMiddles.Clear();
                    temp.Clear();
                    duraSmalls.Clear();

                    //중형 선작업
                    temp.Add(large);
                    temp.AddRange(large_neighbors);
                    if (targetMiddleAreaCount2 > 0)
                    {
                        foreach (var entity in lstMiddleArea)
                        {
                            if (entity == large || temp.Contains(entity) == true)
                            {
                                continue;
                            }

                            isEquipped = false;
                            var neighbors = entity.CollectNeighbors();
                            foreach (var position in neighbors)
                            {
                                if (temp.Contains(position) == true)
                                {
                                    isEquipped = true;
                                    break;
                                }
                            }
                            if (isEquipped == false)
                            {
                                temp.AddRange(neighbors);
                                dureMiddles.Add(entity);
                            }
                            neighbors = null;
                        }
                    }
                    //소형 선작업
                    if (targetSmallAreaCount2 > 0)
                    {
                        foreach (var entity in lstSmallArea)
                        {
                            if (entity == large || large_neighbors.Contains(entity) == true)
                            {
                                continue;
                            }
                            duraSmalls.Add(entity);
                        }
                    }

                    large_neighbors.Clear();

                    //중형 삭제
                    if (dureMiddles.Count >= targetMiddleAreaCount2)
                    {
                        while (dureMiddles.Count > targetMiddleAreaCount2)
                        {
                            var ridx = UnityEngine.Random.Range(0, dureMiddles.Count);
                            Logger.Log("middles.Count = " + dureMiddles.Count + "i = " + ridx);
                            dureMiddles.RemoveAt(ridx);
                        }

                        // 중형각에 인접한 위치는 소형에서 미리 제거
                        foreach (var middle in dureMiddles)
                        {
                            if (duraSmalls.Contains(middle) == true)
                            {
                                duraSmalls.Remove(middle);
                            }

                            var neighbors = middle.CollectNeighbors();
                            foreach (var n in neighbors)
                            {
                                if (duraSmalls.Contains(n) == true)
                                {
                                    duraSmalls.Remove(n);
                                }
                            }
                            neighbors = null;
                        }

                        //소형 삭제
                        if (duraSmalls.Count >= targetSmallAreaCount2)
                        {
                            while (duraSmalls.Count > targetSmallAreaCount2)
                            {
                                var ridx = UnityEngine.Random.Range(0, duraSmalls.Count);
                                duraSmalls.RemoveAt(ridx);
                            }
                            break;
                        }
                        else // 실패했기 때문에 차근(대형)해서 제거하고 다시 시도
                        {
                            large = null;
                            lstLargeArea.RemoveAt(rndLargeAreaIdx);
                        }
                    }
                    else // 실패했기 때문에 차근(대형)해서 제거하고 다시 시도
                    {
                        large = null;
                        lstLargeArea.RemoveAt(rndLargeAreaIdx);
                    }
                }//while

                temp.Clear();


                //대형
                if (large != null)
                { // 시도한 결과 중형,소형이 다 맞으면 그대로 유지
                    // As in set one, large stays set only after a successful try, and only one
                    // large slot is placed.
                    large.EquipThiefD();    // 대형 장착
                    for (int i = 0 ; i < dureMiddles.Count ; i++)
                    {
                        dureMiddles[i].EquipThiefE(0);    // 중형 장착
                    }
                    //소형
                    for (int i = 0 ; i < duraSmalls.Count ; i++) {
                        duraSmalls[i].EquipThiefF(0);    // 소형 장착
                    }
                }
            }
            //소,중(-대)(-)(-)인 경우
            // 중형 및 소형 여부 판단해서 배치 
            else if (targetMiddleAreaCount2 > 0) {
                // Same greedy middle pick as set one's middle-only branch, with the E target.
                foreach (var entity in lstMiddleArea)
                {
                    if (temp.Contains(entity) == false)
                    {
                        isEquipped = false;
                        var neighbors = entity.CollectNeighbors();
                        foreach (var position in neighbors)
                        {
                            if (temp.Contains(position) == true)
                            {
                                isEquipped = true;
                                break;
                            }
                        }
                        if (isEquipped == false)
                        {
                            temp.AddRange(neighbors);
                            dureMiddles.Add(entity);
                        }
                        neighbors = null;
                    }
                }
                temp.Clear();
                //소형 선작업
                if (targetSmallAreaCount2 > 0) {
                    foreach (var entity in lstSmallArea)
                    {
                        if (entity != null)
                        {
                            duraSmalls.Add(entity);
                        }
                    }
                }

                //중형 삭제
                if (dureMiddles.Count >= targetMiddleAreaCount2)
                {
                    while (dureMiddles.Count > targetMiddleAreaCount2)
                    {
                        var ridx = UnityEngine.Random.Range(0, dureMiddles.Count);
                        dureMiddles.RemoveAt(ridx);
                    }

                    // 중형각에 인접한 위치는 소형에서 미리 제거
                    foreach (var middle in dureMiddles)
                    {
                        if (duraSmalls.Contains(middle) == true)
                        {
                            duraSmalls.Remove(middle);
                        }

                        var neighbors = middle.CollectNeighbors();
                        foreach (var n in neighbors)
                        {
                            if (duraSmalls.Contains(n) == true)
                            {
                                duraSmalls.Remove(n);
                            }
                        }
                        neighbors = null;
                    }

                    //소형 삭제
                    if (duraSmalls.Count >= targetSmallAreaCount2)
                    {
                        while (duraSmalls.Count > targetSmallAreaCount2)
                        {
                            var ridx = UnityEngine.Random.Range(0, duraSmalls.Count);
                            duraSmalls.RemoveAt(ridx);
                        }
                    }
                    else // 실패했기 때문에 총삭제
                    {
                        dureMiddles.Clear();
                    }
                }
                if (dureMiddles.Count == targetMiddleAreaCount2)
                { // 시도한 결과 중형,소형이 다 맞으면 그대로 유지
                    //중형
                    for (int i = 0 ; i < dureMiddles.Count ; i++)
                    {
                        dureMiddles[i].EquipThiefE(0);    // 중형 장착
                    }
                    //소형
                    for (int i = 0 ; i < duraSmalls.Count ; i++) {
                        duraSmalls[i].EquipThiefF(0);    // 소형 장착
                    }
                }
            }
            else if (targetSmallAreaCount2 > 0){
                // Same small-only trimming as set one, with the F target.
                while (lstSmallArea.Count > targetSmallAreaCount2)
                {
                    var ridx = UnityEngine.Random.Range(0, lstSmallArea.Count);
                    lstSmallArea.RemoveAt(ridx);
                }

                if (lstSmallArea.Count == targetSmallAreaCount2)
                {
                    for (int i = 0 ; i < lstSmallArea.Count ; i++)
                    {
                        lstSmallArea[i].EquipThiefF(0);    // 소형 장착
                    }
                }
            }
        }
        // The working lists are local to this method, so clearing them only drops their
        // references.
        large = null;
        dureMiddles.Clear();
        duraSmalls.Clear();
        lstLargeArea.Clear();
        lstMiddleArea.Clear();
        lstSmallArea.Clear();
    }

    /// <summary>
    /// The order matters: jewels are coloured before chain locks and Gatpa get their colours, and
    /// thief slots or the boss come last, each only for its mission type. Any other mission type
    /// stops after the three placement calls.
    /// </summary>
    public void InitStageObjects()
    {
        PlaceRandomJewels();    // 컬러 배치가 가장 먼저 실행되어야 함
        PlaceRandomChainLock(); // 체인록 배치
        PlaceRandomGatpa(); // 가랏빠 진영배치
        if (Scoreboard.instance.missionType == MissionType.ThiefClear)
        {   // 스테이지 정보 로딩 완료 시 도둑장비 위치, 모양 최종 조출 
            CalculateThiefArea();
        }
        else if (Scoreboard.instance.missionType == MissionType.BossClear)
        {
            InitBoss();
        }
    }

    /// <summary>
    /// Random chain locks get distinct colours that no fixed chain lock already uses. The pool runs
    /// from Yellow up to maxCategory. If the pool runs out, the remaining ones get any random
    /// colour.
    /// </summary>
    public void PlaceRandomChainLock()
    {
        var pool = new List<Category>();
        for (var c = Category.Yellow; (int)c < _controls.maxCategory; ++c)
        {
            pool.Add(c);
        }

        ChainLock chainlock = null;
        // The first pass strikes from the pool every colour any chain lock already has;
        // List.Remove does nothing for a colour that is not in the pool.
        for (var n = _chainLocks.GetEnumerator(); n.MoveNext();)
        {
            chainlock = n.Current.GetObject<ChainLock>(Fly.Indexer.ChainLock);
            if (chainlock)
            {
                pool.Remove(chainlock.category);
            }
        }

        // Each Random lock draws a colour and removes it from the pool. Example: with three
        // colours left and four random locks, the first three get those colours in random order
        // and the fourth gets GetRandomCategory, which may repeat one.
        for (var n = _chainLocks.GetEnumerator(); n.MoveNext();)
        {
            chainlock = n.Current.GetObject<ChainLock>(Fly.Indexer.ChainLock);
            if (chainlock && chainlock.category == Category.Random)
            {
                if (pool.Count == 0)
                {
                    chainlock.category = _controls.GetRandomCategory();
                    continue;
                }
                var i = UnityEngine.Random.Range(0, pool.Count);

                chainlock.category = pool[i];

                pool.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Replaces Category.Random on each Gatpa that stands on a Gatpa-fixture cell with a colour
    /// from _controls.GetRandomCategory. Unlike chain locks, nothing here stops two Gatpa from
    /// getting the same colour.
    /// </summary>
    public void PlaceRandomGatpa()
    {
        for (var x = 0; x < _baseholds.Length; ++x)
        {
            for (var y = 0; y < _baseholds[x].Length; ++y)
            {
                var basehold = _baseholds[x][y];
                if (basehold.fixtureCategory == FixtureCategory.Gatpa && basehold.ContainObject(Fly.Indexer.Gatpa))
                {
                    var gatpa = basehold.GetObject<Gatpa>(Fly.Indexer.Gatpa);
                    if (gatpa != null && gatpa.category == Category.Random)
                    {
                        gatpa.category = _controls.GetRandomCategory();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Colours every matchable cell that has no jewel or a Random one. If the judge finds line
    /// sequences, one sequence is first shifted and given colours under which Query() is false, and
    /// those cells are fixed. Each remaining cell then gets the first colour, in shuffled order,
    /// for which HasMatch is false.
    /// </summary>
    public void PlaceRandomJewels()
    {
        var list = new List<BaseHold>();
        for (var x = 0; x < _baseholds.Length; ++x)
        {
            for (var y = 0; y < _baseholds[x].Length; ++y)
            {
                var basehold = _baseholds[x][y];
                // list gathers the cells whose colour is still open; cells with a fixed-colour
                // jewel stay out of it and act as constraints.
                if (basehold.isMatchable)
                {
                    if (!basehold.jewel || basehold.jewel.category == Category.Random)
                    {
                        list.Add(basehold);
                    }

                    if (basehold.isConveyorEntrance)
                    {
                        // 컨베이어는 새(hen)를 적립/배출한다.
                        // 배출된 새는 주인이 없는 경우 Random색상으로 채워진다.
                        basehold.AddRandomJewelToConveyor();
                    }
                }
                else if (basehold.baseState == BaseHoldState.Empty)
                {
                    // Non-matchable cells are never coloured here; an Empty one is only switched
                    // to Normal.
                    basehold.baseState = BaseHoldState.Normal;
                }
            }
        }

        var done = false;
        // Sequences are requested with ignoreJewel set and read back from setOfBaseHoldSequences.
        // The phases below change those stored sequences in place through Remove and AddLast.
        if (_judge.QueryForBaseHoldSequence(ignoreJewel: true))
        {// sequence는 주로 hyperbomb가 사용한다. 이는 한 라인을 전부 제거한다.
            var indices = new List<int>();
            var penders = new List<BaseHold>();
            // indices lets each sequence be tried at most once, in random order.
            for (var i = 0; i < _judge.setOfBaseHoldSequences.Count; ++i)
            {
                indices.Add(i);
            }
            while (!done && indices.Count > 0)
            {
                var index = UnityEngine.Random.Range(0, indices.Count);
                var currentSequence = _judge.setOfBaseHoldSequences[indices[index]];
                var next = false;
                // Phase one takes only sequences whose cells are all still open, that is, all in
                // list.
                foreach (var basehold in currentSequence)
                {
                    if (!list.Contains(basehold))
                    {
                        next = true;
                    }
                }
                if (next)
                {
                    indices.RemoveAt(index);
                    continue;
                }

                // Shifts the sequence by one cell: the first Normal cell that has an open, Normal,
                // wall-free neighbour outside the sequence is swapped out, and that neighbour is
                // appended. If no cell can shift, the sequence is dropped.
                foreach (var basehold in currentSequence)
                {
                    if (basehold.baseState != BaseHoldState.Normal)
                    {
                        continue;
                    }
                    var neighbors = basehold.CollectNeighbors();
                    foreach (var neighbor in neighbors)
                    {
                        if (neighbor && !currentSequence.Contains(neighbor) && list.Contains(neighbor) && neighbor.baseState == BaseHoldState.Normal && !basehold.hasWall(neighbor))
                        {   // 벽이 존재하는 경우, Sequence에 해당 BaseHold를 넣을 수 없다.
                            currentSequence.Remove(basehold);
                            currentSequence.AddLast(neighbor);
                            done = true;
                            break;
                        }
                    }
                    if (done)
                    {
                        break;
                    }
                }
                if (!done)
                {
                    indices.RemoveAt(index);
                    continue;
                }

                done = false;//이 이하는, 이전에 done을 체크하기 위한 flag정도로 사용된다.
                // 하지만 여기선 이를 다시 전혀 다른 목적으로 사용한다.
                // 여기서의 done은, 더이상 배치를 진행하지 않아도 된다는 flag로 사용된다.
                for (var i = 0; i < _controls.maxCategory; ++i)
                {
                    Logger.Log("Category = " + (Category)i);
                    foreach (var basehold in currentSequence)
                    {//이미 해당 라인까지만 제거 가능하도록 맞추었으므로,
                        //line 안의 모든 basehold에는 색상이 존재한다.
                        //그러므로, 이 색상을 바꾸어, 매칭이 되지 않도록 한다.
                        //이 과정을 모든 가능한 색상에 대해 한다.
                        if (!basehold.HasJewel())
                        {
                            basehold.AddJewel((Category)i);
                            // penders records the jewels created in this try so they can be
                            // unloaded if no colour works.
                            penders.Add(basehold);
                        }
                        else
                        {
                            basehold.jewel.category = (Category)i;
                        }
                    }
                    if (!_judge.Query())
                    {
                        foreach (var basehold in currentSequence)
                        {
                            if (list.Contains(basehold))
                            {
                                list.Remove(basehold);
                            }
                        }
                        done = true;
                        break;
                    }
                }
                indices.RemoveAt(index);
                // When every colour fails, jewels created in this try are unloaded. Jewels that
                // already existed keep the last colour tried, but they are still in list, so the
                // final pass recolours them.
                if (!done)
                {
                    foreach (var basehold in penders)
                    {
                        basehold.UnloadJewel();
                    }
                }
                penders.Clear();
            }
            indices.Clear();
            // Phase two runs only if phase one fixed no sequence. It accepts sequences that mix
            // fixed jewels, which are not in list, with open cells, and skips any sequence that
            // has a cell neither in list nor holding a jewel.
            if (!done)
            {
                for (var i = 0; i < _judge.setOfBaseHoldSequences.Count; ++i)
                {
                    indices.Add(i);
                }
                while (!done && indices.Count > 0)
                {
                    var index = UnityEngine.Random.Range(0, indices.Count);
                    var currentSequence = _judge.setOfBaseHoldSequences[indices[index]];
                    var candidate = null as BaseHold;
                    var firstJewel = null as BaseHold;
                    var secondJewel = null as BaseHold;
                    var lastJewel = null as BaseHold;
                    var pushCategory = Category.None;
                    var breaker = false;
                    // firstJewel and secondJewel are the first two fixed jewels in sequence order.
                    // lastJewel ends as the last cell seen that is either a later fixed jewel or
                    // an open cell, so it can be either kind.
                    foreach (var basehold in currentSequence)
                    {
                        if (!list.Contains(basehold) && basehold.HasJewel())
                        {
                            if (firstJewel == null)
                            {
                                firstJewel = basehold;
                            }
                            else if (secondJewel == null)
                            {
                                secondJewel = basehold;
                            }
                            else
                            {
                                lastJewel = basehold;
                            }
                        }
                        else if (list.Contains(basehold))
                        {
                            lastJewel = basehold;
                        }
                        else
                        {
                            breaker = true;
                            break;
                        }
                    }

                    if (breaker || firstJewel == null)
                    {
                        indices.RemoveAt(index);
                        continue;
                    }

                    // Picks the cell to shift out and the colour to spread. With one fixed jewel,
                    // that jewel is shifted and no colour is spread. If the first two match,
                    // lastJewel is shifted and their colour is spread. Otherwise secondJewel is
                    // shifted with the first's colour when lastJewel is open or matches the first;
                    // failing that, firstJewel is shifted with the second's colour under the same
                    // test. The shifted cell must be Normal, and two fixed jewels with nothing
                    // after them give no candidate.
                    if (secondJewel == null)
                    {
                        if (firstJewel.baseState == BaseHoldState.Normal)
                        {
                            candidate = firstJewel;
                        }
                    }
                    else if (lastJewel != null)
                    {
                        if (firstJewel.category != Category.None && firstJewel.category == secondJewel.category)
                        {
                            if (lastJewel.baseState == BaseHoldState.Normal)
                            {
                                candidate = lastJewel;
                                pushCategory = firstJewel.category;
                            }
                        }
                        else
                        {
                            if (firstJewel.category != Category.None && (list.Contains(lastJewel) || firstJewel.category == lastJewel.category))
                            {
                                if (secondJewel.baseState == BaseHoldState.Normal)
                                {
                                    candidate = secondJewel;
                                    pushCategory = firstJewel.category;
                                }
                            }
                            else if (secondJewel.category != Category.None && (list.Contains(lastJewel) || secondJewel.category == lastJewel.category))
                            {
                                if (firstJewel.baseState == BaseHoldState.Normal)
                                {
                                    candidate = firstJewel;
                                    pushCategory = secondJewel.category;
                                }
                            }
                        }
                    }

                    if (candidate == null)
                    {
                        indices.RemoveAt(index);
                        continue;
                    }
                    
                    // The shift rule is the same as in phase one.
                    var neighbors = candidate.CollectNeighbors();
                    foreach (var neighbor in neighbors)
                    {
                        if (neighbor && !currentSequence.Contains(neighbor) && list.Contains(neighbor) && neighbor.baseState == BaseHoldState.Normal && !candidate.hasWall(neighbor))
                        {
                            currentSequence.Remove(candidate);
                            currentSequence.AddLast(neighbor);
                            done = true;
                            break;
                        }
                    }
                    if (done)
                    {
                        done = false;
                        // With a spread colour, only the open cells of the shifted sequence are
                        // painted with it; fixed jewels keep their own colours.
                        if (pushCategory != Category.None)
                        {
                            foreach (var basehold in currentSequence)
                            {
                                if (list.Contains(basehold))
                                {
                                    if (!basehold.HasJewel())
                                    {
                                        basehold.AddJewel(pushCategory);
                                        penders.Add(basehold);
                                    }
                                    else
                                    {
                                        basehold.jewel.category = pushCategory;
                                    }
                                }
                            }
                            // If the shifted-out candidate is an open cell that has a category,
                            // its jewel's _category is set to None only for the Query() call and
                            // restored afterwards, whether or not the query passes.
                            var condition = (list.Contains(candidate) && candidate.category != Category.None);
                            if (condition)
                            {
                                var oldcategory = candidate.category;
                                candidate.jewel._category = Category.None;
                                if (!_judge.Query())
                                {
                                    foreach (var basehold in currentSequence)
                                    {
                                        if (list.Contains(basehold))
                                        {
                                            list.Remove(basehold);
                                        }
                                    }
                                    done = true;
                                }
                                candidate.jewel._category = oldcategory;
                            }
                            else if (!_judge.Query())
                            {
                                foreach (var basehold in currentSequence)
                                {
                                    if (list.Contains(basehold))
                                    {
                                        list.Remove(basehold);
                                    }
                                }
                                done = true;
                            }
                        }
                        else
                        {
                            // Without a spread colour, every colour is tried over the whole
                            // sequence, as in phase one.
                            for (var i = 0; i < _controls.maxCategory; ++i)
                            {
                                foreach (var basehold in currentSequence)
                                {
                                    if (!basehold.HasJewel())
                                    {
                                        basehold.AddJewel((Category)i);
                                        penders.Add(basehold);
                                    }
                                    else
                                    {
                                        basehold.jewel.category = (Category)i;
                                    }
                                }
                                if (!_judge.Query())
                                {
                                    foreach (var basehold in currentSequence)
                                    {
                                        if (list.Contains(basehold))
                                        {
                                            list.Remove(basehold);
                                        }
                                    }
                                    done = true;
                                    break;
                                }
                            }
                        }
                    }
                    // Each sequence is tried once; on failure, the jewels created for it are
                    // unloaded before the next pick.
                    indices.RemoveAt(index);

                    if (!done)
                    {
                        foreach (var basehold in penders)
                        {
                            basehold.UnloadJewel();
                        }
                    }
                    penders.Clear();
                    continue;
                }
            }
            indices.Clear();
        }

        // The pool holds every colour from 0 to maxCategory - 1 and is reshuffled for each
        // remaining cell, so no colour is always tried first.
        var pool = new List<Category>();
        for (var i = 0; i < _controls.maxCategory; ++i)
        {
            pool.Add((Category)i);
        }

        foreach (var basehold in list)
        {
            for (var i = 0; i < pool.Count; ++i)
            {
                // Fisher-Yates shuffle: Random.Range with int bounds excludes the upper bound, so
                // slot i swaps with a slot from i to Count - 1. Example with 4 colours: i=0 picks
                // from 0..3, i=1 from 1..3, i=2 from 2..3, and i=3 only from itself.
                var swap = UnityEngine.Random.Range(i, pool.Count);
                var temp = pool[i];
                pool[i] = pool[swap];
                pool[swap] = temp;
            }

            // Keeps the first shuffled colour for which HasMatch(jewel, colour) is false. If every
            // colour gives true, the jewel keeps the category it already had, whether that is a
            // Random one or the one AddRandomJewel gave it.
            for (var i = 0; i < pool.Count; ++i)
            {
                if (!basehold.HasJewel())
                {
                    // A cell without a jewel gets one on the first colour tried, so HasMatch
                    // always has a jewel to check.
                    basehold.AddRandomJewel(true);
                }
                if (!HasMatch(basehold.jewel, pool[i]))
                {
                    basehold.jewel.category = pool[i];
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Passes InitBaseHoldState to every cell; does nothing before the grid exists.
    /// </summary>
    public void InitBaseHoldState()
    {
        if (_baseholds == null)
        {
            return;
        }

        for (var x = 0; x < _baseholds.Length; ++x)
        {
            for (var y = 0; y < _baseholds[x].Length; ++y)
            {
                _baseholds[x][y].InitBaseHoldState();
            }
        }
    }

    /// <summary>
    /// Passes UpdateBaseHoldInfo to every cell; does nothing before the grid exists.
    /// </summary>
    public void UpdateBaseHoldInfo()
    {
        if (_baseholds == null)
        {
            return;
        }

        for (var x = 0; x < _baseholds.Length; ++x)
        {
            for (var y = 0; y < _baseholds[x].Length; ++y)
            {
                _baseholds[x][y].UpdateBaseHoldInfo();
            }
        }
    }

    /// <summary>
    /// Rebuilds the boundary pieces. Existing pieces are released first so that repeated calls do
    /// not stack them, then each cell makes its own. A null _boundary list turns the feature off,
    /// and MakeBoundary, RemoveBoundary and ShowBoundary all return early.
    /// </summary>
    public void MakeBoundary()
    {
        if (_boundary == null)
        {
            return;
        }

        if (_boundary.Count != 0)
        {
            RemoveBoundary();
        }

        for (var x = 0; x < _baseholds.Length; ++x)
        {
            for (var y = 0; y < _baseholds[x].Length; ++y)
            {
                _baseholds[x][y].MakeBoundary();
            }
        }
    }

    /// <summary>
    /// Returns each boundary piece to the flyweights pool and empties the list; a released piece is
    /// not touched again here.
    /// </summary>
    public void RemoveBoundary()
    {
        if (_boundary != null && _boundary.Count > 0)
        {
            foreach (var ientity in _boundary)
            {
                flyweights.Release(ientity);
            }
            _boundary.Clear();
        }
    }

    public void ShowBoundary(bool show)
    {
        if (_boundary == null)
        {
            return;
        }

        if (show)
        {
            MakeBoundary();
        }
        else
        {
            RemoveBoundary();
        }
    }

    /// <summary>
    /// Same release pattern as RemoveBoundary, for the magic-glove markers: each goes back to
    /// flyweights and the list is emptied.
    /// </summary>
    public void RemoveMagicGloveArround()
    {
        if (_magicgloveArround == null)
        {
            return;
        }

        if (_magicgloveArround.Count == 0)
        {
            return;
        }

        foreach (var iel in _magicgloveArround)
        {
            flyweights.Release(iel);
        }
        _magicgloveArround.Clear();
    }

    /// <summary>
    /// Clears any earlier glove markers and every cell's highlight, then lets the jewel's own cell
    /// build the new selection, so jewel and its basehold must be set. If the marker list is null,
    /// the method returns before touching any highlight.
    /// </summary>
    public void ShowMagicGloveArround(Jewel jewel)
    {
        if (_magicgloveArround == null)
        {
            return;
        }

        if (_magicgloveArround.Count != 0)
        {
            RemoveMagicGloveArround();
        }

        for (var i = 0;  i < _baseholds.Length; ++i)
        {
            for (var j = 0; j < _baseholds[i].Length; ++j)
            {
                if (_baseholds[i][j].highlighted)
                {
                    _baseholds[i][j].highlighted = false;
                }
            }
        }

        jewel.basehold.MakeMagicGloveSelect();
    }

    /// <summary>
    /// Returns the jewel at column x, row y, or null outside the grid. Each column's own length is
    /// checked, so columns may differ in height, and an in-range cell without a jewel also yields
    /// null.
    /// </summary>
    public Jewel this[int x, int y]
    {
        get
        {
            if (x >= 0 && x < _baseholds.Length && y >= 0 && y < _baseholds[x].Length)
            {
                return _baseholds[x][y].jewel;
            }
            return null;
        }
    }

    private void NewInput(IInput input)
    {
        _input = input;
    }

    /// <summary>
    /// Passive changes go through the event queue: the passive is wrapped in a PassiveInserter
    /// placed at the front, ahead of every event already queued.
    /// </summary>
    public void AddFirst(IPassive passive)
    {
        AddFirst(new PassiveInserter(passive));
    }
    
    /// <summary>
    /// Removal is also queued at the front, as a PassiveRemover, instead of being done at once, so
    /// the passive stays in place until that event is handled.
    /// </summary>
    public void Remove(IPassive passive)
    {
        Logger.Log("Remove");
        AddFirst(new PassiveRemover(passive));
    }
    
    public void AddLast(IEvent evt)
    {
        _events.AddLast(evt);
    }

    public void AddFirst(IEvent evt)
    {
        _events.AddFirst(evt);
    }

    public void Remove(IEvent evt)
    {
        _events.Remove(evt);
    }

    public void RemoveAllEvent()
    {
        _events.Clear();
    }

    /// <summary>
    /// Called when an event finishes: it is removed, and if that empties the queue a new Match is
    /// queued, so a next event always exists. Example: pumping the only queued event leaves exactly
    /// one Match.
    /// </summary>
    public void PumpEvent(IEvent evt)
    {
        _events.Remove(evt);
        if (_events.Count == 0)
        {
            _events.AddLast(new Match());
        }
    }

    /// <summary>
    /// IsInstanceOfType also accepts derived types, so a queued subclass of type counts as a hit.
    /// </summary>
    public bool HasEvent(Type type)
    {
        if (_events.Count == 0)
        {
            return false;
        }
        for (var n = _events.GetEnumerator(); n.MoveNext();)
        {
            if (type.IsInstanceOfType(n.Current))
            {
                return true;
            }
        }
        return false;
    }

    public bool HasEvent()
    {
        return _events.Count > 0 ? true : false;
    }

    /// <summary>
    /// Puts a Fall at the front only when no Fall or subclass is already queued, so repeated calls
    /// never stack falls.
    /// </summary>
    public void AddFallFirstly()
    {
        if (!HasEvent(typeof(Fall)))
        {
            AddFirst(new Fall(this));
        }
    }

    /// <summary>
    /// The hook pairs below add and remove handlers on multicast delegates. A handler added twice
    /// runs twice and needs two removals, and removing one that was never added does nothing.
    /// </summary>
    public void AddStartAction(Action action)
    {
        _turnStartAction += action;
    }

    public void RemoveStartAction(Action action)
    {
        _turnStartAction -= action;
    }

    public void AddEndAction(Action action)
    {
        _turnEndAction += action;
    }

    public void RemoveEndAction(Action action)
    {
        _turnEndAction -= action;
    }

    public void AddBombStartAction(Action action)
    {
        _bombStartAction += action;
    }

    public void RemoveBombStartAction(Action action)
    {
        _bombStartAction -= action;
    }

    public void AddBombEndAction(Action action)
    {
        _bombEndAction += action;
    }

    public void RemoveBombEndAction(Action action)
    {
        _bombEndAction -= action;
    }

    public void AddChainmanStartAction(Action action)
    {
        _chainmanStartAction += action;
    }

    public void RemoveChainmanStartAction(Action action)
    {
        _chainmanStartAction -= action;
    }

    /// <summary>
    /// _chainmanEndAction is raised by ChainManCheck at the end of this file.
    /// </summary>
    public void AddChainmanEndAction(Action action)
    {
        _chainmanEndAction += action;
    }

    public void RemoveChainmanEndAction(Action action)
    {
        _chainmanEndAction -= action;
    }

    public void AddConveyorAction(Action action)
    {
        _conveyorAction += action;
    }

    public void RemoveConveyorAction(Action action)
    {
        _conveyorAction -= action;
    }
    
    public void AddFreezeSnowFlake(Action action)
    {
        _freezeSnowFlakeAction += action;
    }

    public void RemoveFreezeSnowFlake(Action action)
    {
        _freezeSnowFlakeAction -= action;
    }

    public void AddMultiplySnowFlake(Action action)
    {
        _multiplySnowFlakeAction += action;
    }

    public void RemoveMultiplySnowFlake(Action action)
    {
        _multiplySnowFlakeAction -= action;
    }

    public void AddResetMagicPot(Action action)
    {
        _resetMagicPotAction += action;
    }

    public void RemoveResetMagicPot(Action action)
    {
        _resetMagicPotAction -= action;
    }

    public void AddEquipFireflyLight(Action action)
    {
        _equipFireflyLightAction += action;
    }

    public void RemoveEquipFireflyLight(Action action)
    {
        _equipFireflyLightAction -= action;
    }

    public void AddMoveGatpaAction(Action action)
    {
        _moveGatpaAction += action;
    }

    public void RemoveMoveGatpaAction(Action action)
    {
        _moveGatpaAction -= action;
    }

    public void AddActivateGatpaAction(Action action)
    {
        _activateGatpaAction += action;
    }

    public void RemoveActivateGatpaAction(Action action)
    {
        _activateGatpaAction -= action;
    }

    /// <summary>
    /// Runs as a coroutine: it waits one frame, then waits frame by frame until Jewel.readyCount
    /// reaches 0, then waits 0.2 seconds, then calls next if one is given. While readyCount stays
    /// above 0, next never runs.
    /// </summary>
    public IEnumerator _delay(Action next)
    {
        yield return null;

        while (Jewel.readyCount > 0)
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);

        if (next != null)
        {
            next();
        }
    }

    /// <summary>
    /// Coroutine with a fixed wait in seconds before next; WaitForSeconds uses scaled time, so a
    /// time scale of zero holds it.
    /// </summary>
    public IEnumerator _delay(float time, Action next)
    {
        yield return new WaitForSeconds(time);

        if (next != null)
        {
            next();
        }
    }

    /// <summary>
    /// Raises the chainman end handlers at once, then queues a WaitForEffect at the front of the
    /// event queue. next runs only when that event calls back, not straight away.
    /// </summary>
    private void ChainManCheck(Action next)
    {
        if (_chainmanEndAction != null)
        {
            _chainmanEndAction();
        }
        AddFirst(new WaitForEffect(()=>{
            if (next != null)
            {
                next();
            }
        }));
    }
}
