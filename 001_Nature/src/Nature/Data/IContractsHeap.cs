/*
 * One method turns stored contracts into an untyped entity sequence, filtered by a ModelSetupInfo.
 */
using System.Collections.Generic;
using System.Collections;

namespace Nature.Data {
    public interface IContractsHeap {
        System.Collections.IEnumerable ToEntitiesHeap(ModelSetupInfo filter);
    }
}
