/*
 * Stores states by name with parent links and tracks one current leaf state. update and postEvt
 * ask states for the name of a next state, and changeState performs the switch. It calls over on
 * the old chain up to the shared ancestor, then calls start on the new chain from the top down.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Stars
{
    // 分层状态机：进入状态时先 start 尚未进入的父状态，离开时 over 不再需要的状态
    public class FSM_C
    {
        private class StateNode
        {
            public string name;
            public GameState state;
            public StateNode parent;
        }

        private readonly Dictionary<string, StateNode> states_ = new Dictionary<string, StateNode>();
        private StateNode current_;

        public void addState(string name, GameState state, string parent)
        {
            StateNode parentNode = null;
            if (!string.IsNullOrEmpty(parent))
            {
                // The parent is resolved now, so it must be added before its children; an unknown
                // parent name leaves the node without a parent.
                states_.TryGetValue(parent, out parentNode);
            }
            states_[name] = new StateNode { name = name, state = state, parent = parentNode };
        }

        public void init(string first)
        {
            changeState(first);
        }

        // 从当前状态向父状态依次 update，第一个返回的状态名生效
        public void update(float d)
        {
            for (StateNode node = current_; node != null; node = node.parent)
            {
                // Ancestors are updated only while no deeper state asks for a change; once one
                // does, the rest of the chain is skipped for this frame.
                string next = node.state.update(d);
                if (!string.IsNullOrEmpty(next))
                {
                    changeState(next);
                    return;
                }
            }
        }

        public void postEvt(FSMEvent_C evt)
        {
            if (current_ == null)
            {
                return;
            }
            // Events go to the current state only, not to its parents.
            string next = current_.state.postEvent(evt);
            if (!string.IsNullOrEmpty(next))
            {
                changeState(next);
            }
        }

        private void changeState(string name)
        {
            StateNode target;
            if (!states_.TryGetValue(name, out target))
            {
                Debug.LogError("FSM_C: 没有状态 " + name);
                return;
            }
            if (target == current_)
            {
                return;
            }

            // Example: with Attack under Combat under Root, and Idle under Root, going from Attack
            // to Idle calls over on Attack and then Combat, stops at Root, and starts only Idle,
            // since Root is in the old chain.
            List<StateNode> targetChain = new List<StateNode>();
            for (StateNode node = target; node != null; node = node.parent)
            {
                targetChain.Add(node);
            }

            for (StateNode node = current_; node != null; node = node.parent)
            {
                if (targetChain.Contains(node))
                {
                    break;
                }
                node.state.over();
            }

            List<StateNode> oldChain = new List<StateNode>();
            for (StateNode node = current_; node != null; node = node.parent)
            {
                oldChain.Add(node);
            }

            current_ = target;
            for (int i = targetChain.Count - 1; i >= 0; i--)
            {
                if (!oldChain.Contains(targetChain[i]))
                {
                    targetChain[i].state.start();
                }
            }
        }
    }
}
