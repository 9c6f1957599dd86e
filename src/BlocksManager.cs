/*
 * Spawns level blocks from pooled prefabs and stacks each new block on top of the previous one,
 * keeping a rolling window of first, middle and last blocks. Each new block is a random prefab not
 * yet used in the current round, and once every prefab has been used the round starts over. Start
 * spawns the first block and publishes it as the start block. Reload events append a block above,
 * and finish events recycle the oldest one. GetNextBlock steps from the current block to the next
 * one in the window and asks for a reload when the player reaches the last block.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;

public class BlocksManager : MonoBehaviour {
    private const float BLOCK_OFFSET = 1f;
    public Block[] blocksPrefabs;
    /// <summary>
    /// Maps each prefab to whether it has been spawned in the current round; the keys are filled
    /// from blocksPrefabs in Start.
    /// </summary>
    private Dictionary<Block, bool> blockState = new Dictionary<Block, bool>();
    /// <summary>
    /// Spawned instances in spawn order. The 3 is only an initial capacity: GenerateBlock dequeues
    /// whenever two are queued before enqueueing, so at most two stay queued and the dequeued one
    /// waits in firstBlock.
    /// </summary>
    private Queue<GameObject> blocks = new Queue<GameObject>(3);
    private GameObject firstBlock;
    private GameObject middleBlock;
    private GameObject lastBlock;
    private GameObject currentBlock;
    private bool reloadForContinue;

    private void Start() {
        for(int i = 0; i < blocksPrefabs.Length; i++) {
            // Sets up each prefab for the Spawn/Recycle calls used below, passing 2.
            blocksPrefabs[i].CreatePool(2);
            blockState.Add(blocksPrefabs[i], false);
        }
        // With no lastBlock yet, the first block is placed so its start point sits at y 0: start
        // local y minus itself.
        BlockReloadHandler();
        EventStartBlock.Publish(lastBlock);
    }

    private void OnEnable() {
        EventReloadBlock.OnReloadBlockEvent += BlockReloadHandler;
        EventFinishBlock.OnFinishBlockEvent += BlockFinishHandler;
        EventStartBlock.OnStartBlockEvent += BlockStartHandler;
    }

    private void OnDisable() {
        EventReloadBlock.OnReloadBlockEvent -= BlockReloadHandler;
        EventFinishBlock.OnFinishBlockEvent -= BlockFinishHandler;
        EventStartBlock.OnStartBlockEvent -= BlockStartHandler;
    }

    private void BlockReloadHandler() {
        List<Block> keys = GetNoGeneratingBlocks();
        // The integer Random.Range excludes its max, so the index runs from 0 to Count-1. keys is
        // non-empty whenever blocksPrefabs has entries.
        int randomKey = Random.Range(0, keys.Count);
        Block block = keys[randomKey];
        GenerateBlock(block);
        // Marked only after generating, so this prefab is skipped until every other prefab has had
        // its turn.
        blockState[block] = true;
    }

    private List<Block> GetNoGeneratingBlocks() {
        List<Block> keys = new List<Block>();

        foreach(var current in blockState) {
            if(!current.Value) {
                keys.Add(current.Key);
            }
        }

        if(keys.Count > 0) {
            return keys;
        }else {
            // Copies the keys first, because assigning values while enumerating the dictionary
            // itself would invalidate the enumerator.
            List<Block> keysForUpdate = new List<Block>(blockState.Keys);
            foreach(Block key in keysForUpdate) {
                blockState[key] = false;
                keys.Add(key);
            }
            return keys;
        }
    }

    private void GenerateBlock(Block block) {
        float blockPositionStart = block.GetStart().localPosition.y;
        float blockPositionFinish = block.GetFinish().localPosition.y;
        float lastFinishPosition = blockPositionStart;
        if(lastBlock) {
            // Places the new start point 1 unit below the previous finish. For example, with the
            // previous block at y 10 and its finish at local y 6, the result is 10 + 6 - 1 = 15.
            // With a new start at local y -4, the block goes to y 15 - (-4) = 19.
            lastFinishPosition = lastBlock.transform.position.y +
                                 lastBlock.GetComponent<Block>().GetFinish().localPosition.y - BLOCK_OFFSET;
        }
        Vector2 position = new Vector2(block.transform.position.x, lastFinishPosition - blockPositionStart);
        // The previous last block becomes the middle one before the new block replaces it.
        middleBlock = lastBlock;
        block.Generate();
        lastBlock = block.gameObject.Spawn(position);
        // With two queued, the older one leaves the queue and becomes firstBlock, which the next
        // finish event recycles.
        if(blocks.Count > 1) {
            firstBlock = blocks.Dequeue();
        }
        blocks.Enqueue(lastBlock.gameObject);
        // Set only for the very first block; after that the start-block event moves currentBlock.
        if(currentBlock == null) {
            currentBlock = lastBlock;
        }
    }

    /// <summary>
    /// Clears the reference after recycling, so a repeated finish event does not recycle the same
    /// object twice.
    /// </summary>
    private void BlockFinishHandler() {
        if(firstBlock) {
            firstBlock.Recycle();
            firstBlock = null;
        }
    }

    private void BlockStartHandler(GameObject block) {
        currentBlock = block;
    }  

    /// <summary>
    /// reloadForContinue is cleared on every call and set only in the last-block branch, so
    /// IsReload reports on the most recent call alone. It returns null when currentBlock is unset
    /// or matches no block in the window.
    /// </summary>
    public GameObject GetNextBlock() {
        reloadForContinue = false;
        if(currentBlock == null) {
            return null;
        }
        if(currentBlock == firstBlock) {
            return middleBlock;
        }else if (currentBlock == middleBlock){
            return lastBlock;
        }else if(currentBlock == lastBlock) {
            EventReloadBlock.Publish();
            reloadForContinue = true;
            return lastBlock;
        }
        return null;
    }

    public GameObject GetLastBlock() {
        return lastBlock;
    }

    public bool IsReload() {
        return reloadForContinue;
    }
}
