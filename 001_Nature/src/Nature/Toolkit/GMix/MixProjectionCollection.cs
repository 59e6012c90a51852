/*
 * Exposes the projections of a mixture expression as a sequence and can write them to XML. The
 * constructor wraps the expression, the entity source and optional setup in one ExpressionInfo.
 * Each enumeration creates a new MixProjectionEnumerator over it, which builds projections on
 * demand, so nothing is kept between enumerations and every pass computes them again. ToXElement
 * reads the parameter, species and component name lists and then runs one full enumeration to
 * build a Mixture element.
 */
using Nature.Toolkit.GMix.Generic;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Nature.Toolkit.GMix
{
    public class MixProjectionCollection: IEnumerable<MixProjection>
    {

        /// <summary>
        /// Private and typed concretely; both interface implementations below forward here, and
        /// ToXElement calls it directly.
        /// </summary>
        private MixProjectionEnumerator GetEnumerator()
        {
            return new MixProjectionEnumerator(m_expressionInfo);
        }
         
        ExpressionInfo m_expressionInfo;
        public MixProjectionCollection(IExpression expression, System.Collections.IEnumerable entitiesHeap, MixSetupInfo setupInfo = null)
        {
            m_expressionInfo = new ExpressionInfo(expression, entitiesHeap, setupInfo);
        }

        public ReadOnlyArray<string> ParametersNames
        {
            get
            {
                return m_expressionInfo.ParameterNames;
            }
        }

        public ReadOnlyArray<string> ComponentNames
        {
            get
            {
                return m_expressionInfo.ComponentNames;
            }
        }

        public ReadOnlyArray<string> SpeciesIDs
        {
            get
            {
                return m_expressionInfo.SpeciesIDs;
            }
        }

        public ReadOnlyArray<int> RootComponentIndexes
        {
            get
            {
                // Recomputed on every read: keeps the components marked IsRoot in their Components
                // order and maps each name back to its position through ComponentIndex.
                var rootNames = from i in m_expressionInfo.Components where i.IsRoot select i.ComponentName;
                var rootIndexes = from i in rootNames select m_expressionInfo.ComponentIndex(i);
                return rootIndexes.ToArray();
            }
        }

        public XElement ToXElement()
        {
            // Result shape: Mixture with Parameters, Components and Species children, where each
            // Component collects one nested X element per enumerated projection.
            var xRoot = new XElement("Mixture");

            var parameters = new XElement("Parameters");
            var components = new XElement("Components");
            var speciesElements = new XElement("Species");
            var xCompositionObjects = new List<XElement>();
            xRoot.Add(parameters);
            xRoot.Add(components);
            xRoot.Add(speciesElements);

            //Serialize parameters 
            for (int i = 0; i < ParametersNames.Length; i++)
                parameters.Add(new XElement("Parameter", new XAttribute("Name", ParametersNames[i]), new XAttribute("Index", i)));
            // Species Index attributes are positions in SpeciesIDs, the same positions the
            // per-projection X values below use.
            for (int i = 0; i < SpeciesIDs.Length; i++)
                speciesElements.Add(new XElement("Spec", new XAttribute("Name", SpeciesIDs[i]), new XAttribute("Index", i)));
            //Serialize components mass fractions.
            for (int i = 0; i < ComponentNames.Length; i++)
            {
                var xComponent = new XElement("Component", new XAttribute("Name", ComponentNames[i]));
                components.Add(xComponent);
                // xCompositionObjects[i] is the element of component i, so composition objects are
                // matched to components by position; a projection with more composition objects
                // than ComponentNames throws ArgumentOutOfRangeException.
                xCompositionObjects.Add(xComponent);

            }

            //Serialize projections
            IEnumerator<MixProjection> enumerator = this.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var projection = enumerator.Current;
                for (int i = 0; i < projection.CompositionObjects.Length; i++)
                {
                    var co = projection.CompositionObjects[i];
                    var xEl = xCompositionObjects[i];
                    var xCo = new XElement("X");
                    xEl.Add(xCo);
                    // Each value is labelled with SpeciesIDs[j], so co.X must not be longer than
                    // SpeciesIDs. E.g. a projection with two composition objects adds one X to
                    // each of the first two Component elements, each holding one child per
                    // species.
                    for (int j = 0; j < co.X.Length; j++)
                        xCo.Add(new XElement("X", new XAttribute("ID", SpeciesIDs[j]), co.X[j]));
                }

            }
            return xRoot;
        }


        IEnumerator<MixProjection> IEnumerable<MixProjection>.GetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
