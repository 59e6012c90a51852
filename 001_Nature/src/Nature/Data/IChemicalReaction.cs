using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace Nature.Data {
    /// <summary>
    /// Members return concrete data classes (ChemicalReagent, ArrheniusParameters, TroeParameters,
    /// SriParameters), not the matching interfaces, so implementations are tied to those classes.
    /// </summary>
    public interface IChemicalReaction {
        /// <summary>
        /// Признак обратимости реакции.
        /// </summary>
        bool IsReversible { get; }
        /// <summary>
        /// Имя вещества, с которым изза ударов прореагирует то, что указано в левой части реакции.
        /// </summary>
        string ThirdBodyID { get; }
        /// <summary>
        /// Реагенты стадии.
        /// </summary>
        IEnumerable<ChemicalReagent> Reagents { get; }
        /// <summary>
        /// Коэффициенты эффективности третьих тел.
        /// </summary>
        IEnumerable<Enhanced> Enhanced { get; }
        /// <summary>
        /// Параметры прямого направления.
        /// </summary>
        ArrheniusParameters Fwd { get; }
        /// <summary>
        /// Параметры обратного направления.
        /// </summary>
        ArrheniusParameters Rev { get; }
        /// <summary>
        /// Параметры низколежащего предельного случая.
        /// </summary>
        ArrheniusParameters Low { get; }
        /// <summary>
        /// Параметры TROE.
        /// </summary>
        TroeParameters Troe { get; }
        /// <summary>
        /// Параметры SRI.
        /// </summary>
        SriParameters Sri { get; }
    }
}
