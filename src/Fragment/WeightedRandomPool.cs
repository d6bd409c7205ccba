/*
 * Generic weighted random picker that stores elements with integer weights in insertion order.
 * Only elements with a weight above zero take part in a draw. Weights can be set, shifted per
 * element or all at once, and two pools can be merged. Lookups match elements with Equals and
 * throw ArgumentException when an element is absent. GetRandomElement refills a shared scratch
 * list on each call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fragment
{
    public class WeightedRandomPool<TElement>
    {
        private List<ElementData> _elements = new List<ElementData>();
        /// <summary>
        /// Scratch list reused across calls instead of being allocated per draw; it holds the
        /// positive-weight entries of the latest draw.
        /// </summary>
        private List<ElementData> _suitableElements = new List<ElementData>();

        /// <summary>
        /// Returns a new array on each access, including elements whose weight is zero or below.
        /// </summary>
        public TElement[] Elements
        {
            get
            {
                TElement[] result = new TElement[_elements.Count];

                for (int i = 0; i < _elements.Count; i++)
                    result[i] = _elements[i].Element;

                return result;
            }
        }

        public bool HasAvailableElements()
        {
            foreach (ElementData data in _elements)
                if (data.Weight > 0)
                    return true;

            return false;
        }

        public void AddElement(TElement element, int weight = 1)
        {
            _elements.Add(new ElementData(element, weight));
        }

        public int GetWeight(TElement element)
        {
            // FindIndex returns the first match, so if an element was added twice only the
            // earliest entry is read or changed here and in SetWeight and AdjustWeight.
            int index = _elements.FindIndex(data => data.Element.Equals(element));

            if (index < 0)
                throw new ArgumentException("Element does not exist in pool: " + element);

            return _elements[index].Weight;
        }

        /// <summary>
        /// addIfMissing lets Combine append unknown elements instead of throwing.
        /// </summary>
        public void SetWeight(TElement element, int weight, bool addIfMissing = false)
        {
            int index = _elements.FindIndex(data => data.Element.Equals(element));
            if (index >= 0)
            {
                _elements[index].Weight = weight;
            }
            else if (addIfMissing)
            {
                AddElement(element, weight);
            }
            else
            {
                throw new ArgumentException("Element does not exist in pool: " + element);
            }
        }

        public void AdjustWeight(TElement element, int delta)
        {
            int index = _elements.FindIndex(data => data.Element.Equals(element));

            if (index < 0)
                throw new ArgumentException("Element does not exist in pool: " + element);

            _elements[index].Weight += delta;
        }

        public void SetAllWeights(int newWeight)
        {
            foreach (ElementData data in _elements)
                data.Weight = newWeight;
        }

        public void AdjustAllWeights(int delta)
        {
            foreach (ElementData data in _elements)
                data.Weight += delta;
        }

        public bool Contains(TElement element)
        {
            return _elements.Exists(data => data.Element.Equals(element));
        }

        public TElement GetRandomElement()
        {
            int weightSum = 0;

            _suitableElements.Clear();

            foreach (ElementData data in _elements)
            {
                if (data.Weight <= 0) continue;

                weightSum += data.Weight;
                _suitableElements.Add(data);
            }

            // The integer overload of Range excludes its upper bound, so rand lies in [0,
            // weightSum). Example: weights 3, 0 and 2 give a sum of 5; rand 0 to 2 picks the first
            // element, 3 to 4 picks the third, and the zero-weight element is never chosen.
            int rand = UnityEngine.Random.Range(0, weightSum);

            int currentSum = 0;

            foreach (ElementData data in _suitableElements)
            {
                currentSum += data.Weight;
                if (currentSum > rand)
                    return data.Element;
            }

            // Reached only when no element has a positive weight; in that case the last stored
            // element is returned whatever its weight.
            return _elements[_elements.Count - 1].Element;
        }

        public void Clear()
        {
            _elements.Clear();
        }

        /// <summary>
        /// Elements already present take the other pool's weight, overwriting rather than summing
        /// it, and new elements are appended at the end.
        /// </summary>
        public void Combine(WeightedRandomPool<TElement> other)
        {
            foreach (ElementData data in other._elements)
            {
                SetWeight(data.Element, data.Weight, true);
            }
        }

        /// <summary>
        /// This is a class and not a struct so that foreach loops and list indexing change Weight
        /// in place instead of changing a copy.
        /// </summary>
        private class ElementData
        {
            public int Weight;
            public TElement Element;

            public ElementData(TElement element, int weight = 1)
            {
                Weight = weight;
                Element = element;
            }
        }
    }
}
