/*
 * Drops gyozas onto a fixed 7 × 15 grid of slots used in turn, and groups them in columns of 15.
 * Each gyoza waits in _tempGyozaQueue; when the one closing a column is cooked, 15 are dequeued
 * and start wandering, which makes them removable. A once-per-second check sends random cooked
 * wanderers off screen while more than 100 gyozas exist.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class GyozaMakerUI : MonoBehaviour
{
    /// <summary>
    /// Column index x in 0–6 and row index y in 0–14.
    /// </summary>
    struct GridPoint
    {
        public int x;
        public int y;

        public GridPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    private const int xCount = 7;
    private const int yCount = 15;
    /// <summary>
    /// 105 slots; after the 105th gyoza the index wraps and new gyozas land on used slots.
    /// </summary>
    private const int maxGyozaCount = xCount * yCount;

    public Gyoza gyozaPrefab;
    public Transform gyozaParent;

    private GridPoint[] _fixedGridPoints;
    private int _nextGridPointIndex;
    /// <summary>
    /// Every live gyoza; entries also drop out when a gyoza is destroyed.
    /// </summary>
    private HashSet<Gyoza> _gyozas = new HashSet<Gyoza>();

    // 生成中かつ焼けるまではHashSetから削除できないので、別で管理する
    private HashSet<Gyoza> _removables = new HashSet<Gyoza>();

    // 焼け終わってまとめて歩くまで置いておくキュー。この状態では、remove移動に含めない
    private Queue<Gyoza> _tempGyozaQueue = new Queue<Gyoza>();

    public void PutGyoza()
    {
        if (_fixedGridPoints.Length <= 0)
        {
            Debug.LogError("Assertion failed!", this);
            return;
        }

        var startPoint = new Vector3(Mathf.Lerp(-260, 260, UnityEngine.Random.value), -400, 0);

        // 固定座標ver
        var gp = _fixedGridPoints[_nextGridPointIndex];
        _nextGridPointIndex++;
        _nextGridPointIndex %= _fixedGridPoints.Length;
        // Slot (3, 7) maps to x = Lerp(-260, 260, 3/6) = 0 and y = Lerp(-150, 140, 7/14) = -5.
        var endPoint = new Vector3(
            Mathf.Lerp(-260, 260, gp.x / (float)(xCount - 1)),
            Mathf.Lerp(-150, 140, gp.y / (float)(yCount - 1)),
            0);

        // 通常作成
        var gyoza = (Gyoza)Instantiate(gyozaPrefab);
        gyoza.transform.SetParent(gyozaParent, false);
        gyoza.PutAndYaku(startPoint, endPoint);

        // 管理リストに追加
        _gyozas.Add(gyoza);
        _tempGyozaQueue.Enqueue(gyoza);
        // Removal on destroy keeps the count used by the Awake check accurate.
        Disposable.Create(() => _gyozas.Remove(gyoza)).AddTo(gyoza);
        // Decided at enqueue time: the 15th, 30th, and so on pending gyoza closes a column.
        var endOfColumn = _tempGyozaQueue.Count > 0 && _tempGyozaQueue.Count % yCount == 0;
        gyoza.onYaketa.Subscribe(_ =>
        {
            // 縦移動
            if (endOfColumn)
            {
                // Dequeues exactly one column; destroyed entries are still dequeued but skipped by
                // the if (g) check.
                for (var i = 0; i < yCount; ++i)
                {
                    var g = _tempGyozaQueue.Dequeue();
                    if (g)
                    {
                        StartWalking(g);
                        _removables.Add(g);

                        Disposable.Create(() => _removables.Remove(g)).AddTo(g);
                    }
                }
            }
        });
    }

    private void StartWalking(Gyoza gyoza)
    {
        // 全ぎゅうざの歩き始めを考慮し焦がしを起こす
        var yogesu = Observable.Timer(TimeSpan.FromSeconds(UnityEngine.Random.Range(1f, 5f))).AsUnitObservable();
        yogesu.Subscribe(_ =>
        {
            gyoza.sprite.spriteName = "gyoza_yaki_2";
            gyoza.sprite.MakePixelPerfect();
        }).AddTo(this);

        var obs = Observable.Concat(
            yogesu,
            AIHelper.RandomRepeatTimer(3, 8)
        );
        var walk = AIHelper.WalkAround(gyoza.transform, new Vector3(-300, -150), new Vector3(300, 180, 0), 30, obs);
        // Stops wandering so it does not fight LeaveGyoza's exit tween.
        gyoza.onLeaving.Subscribe(_ =>
        {
            walk.Dispose();
        }).AddTo(this);
    }

    void Awake()
    {
        _fixedGridPoints = new GridPoint[maxGyozaCount];
        int i = 0;
        for (int x = 0; x < xCount; ++x)
        {
            // Order is column by column, top row first: i = 0 is (0, 14), i = 14 is (0, 0) and i =
            // 15 is (1, 14).
            for (int y = yCount - 1; y >= 0; --y)   // 内部では下から上って呼んでるからです。
            {
                _fixedGridPoints[i] = new GridPoint(x, y);
                ++i;
            }
        }

        // 1秒おきにチェック
        Observable.Interval(TimeSpan.FromSeconds(1)).Subscribe(_ =>
        {
            if (_gyozas.Count >= 100)
            {
                // With 103 gyozas, up to 3 leave this tick; if fewer cooked removables exist,
                // fewer leave.
                var borderGyozaCount = _gyozas.Count - 100;
                for (var j = 0; j < borderGyozaCount; ++j)

                    // 焼け終わってないと消さない
                {
                    // Rebuilt on each pass because the previous pick was just removed from
                    // _removables.
                    var removableGyozas = _removables.Where(x => x.isYaketa).ToArray();
                    if (removableGyozas.Length >= 1)
                    {
                        var gyoza = removableGyozas[UnityEngine.Random.Range(0, removableGyozas.Length)];
                        _gyozas.Remove(gyoza);
                        _removables.Remove(gyoza);
                        gyoza.LeaveGyoza();
                    }
                }
            }
        }).AddTo(this);
    }
}
