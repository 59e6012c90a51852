# Example of the Nature module: load a small CHEMKIN mechanism, make a mixture from a GMix expression,
# print some of its properties and its adiabatic flame temperature (HP equilibrium).
$ErrorActionPreference = 'Stop'
Import-Module Nature

$folder = Join-Path ([System.IO.Path]::GetTempPath()) 'NatureExample'
New-Item -ItemType Directory -Force -Path $folder | Out-Null
$mechanism = Join-Path $folder 'h2air.inp'
$transport = Join-Path $folder 'h2air_tran.dat'

Set-Content -Path $mechanism -Value @'
ELEMENTS
H O N
END
SPECIES
H2 O2 H O OH H2O N2
END
THERMO ALL
   300.000  1000.000  5000.000
H2                TPIS78H   2               G   200.000  3500.000  1000.000    1
 3.33727920E+00-4.94024731E-05 4.99456778E-07-1.79566394E-10 2.00255376E-14    2
-9.50158922E+02-3.20502331E+00 2.34433112E+00 7.98052075E-03-1.94781510E-05    3
 2.01572094E-08-7.37611761E-12-9.17935173E+02 6.83010238E-01                   4
O2                TPIS89O   2               G   200.000  3500.000  1000.000    1
 3.28253784E+00 1.48308754E-03-7.57966669E-07 2.09470555E-10-2.16717794E-14    2
-1.08845772E+03 5.45323129E+00 3.78245636E+00-2.99673416E-03 9.84730201E-06    3
-9.68129509E-09 3.24372837E-12-1.06394356E+03 3.65767573E+00                   4
H                 L 7/88H   1               G   200.000  3500.000  1000.000    1
 2.50000001E+00-2.30842973E-11 1.61561948E-14-4.73515235E-18 4.98197357E-22    2
 2.54736599E+04-4.46682914E-01 2.50000000E+00 7.05332819E-13-1.99591964E-15    3
 2.30081632E-18-9.27732332E-22 2.54736599E+04-4.46682853E-01                   4
O                 L 1/90O   1               G   200.000  3500.000  1000.000    1
 2.56942078E+00-8.59741137E-05 4.19484589E-08-1.00177799E-11 1.22833691E-15    2
 2.92175791E+04 4.78433864E+00 3.16826710E+00-3.27931884E-03 6.64306396E-06    3
-6.12806624E-09 2.11265971E-12 2.91222592E+04 2.05193346E+00                   4
OH                RUS 78O   1H   1          G   200.000  3500.000  1000.000    1
 3.09288767E+00 5.48429716E-04 1.26505228E-07-8.79461556E-11 1.17412376E-14    2
 3.85865700E+03 4.47669610E+00 3.99201543E+00-2.40131752E-03 4.61793841E-06    3
-3.88113333E-09 1.36411470E-12 3.61508056E+03-1.03925458E-01                   4
H2O               L 8/89H   2O   1          G   200.000  3500.000  1000.000    1
 3.03399249E+00 2.17691804E-03-1.64072518E-07-9.70419870E-11 1.68200992E-14    2
-3.00042971E+04 4.96677010E+00 4.19864056E+00-2.03643410E-03 6.52040211E-06    3
-5.48797062E-09 1.77197817E-12-3.02937267E+04-8.49032208E-01                   4
N2                121286N   2               G   300.000  5000.000  1000.000    1
 2.92664000E+00 1.48797680E-03-5.68476000E-07 1.00970380E-10-6.75335100E-15    2
-9.22797700E+02 5.98052800E+00 3.29867700E+00 1.40824040E-03-3.96322200E-06    3
 5.64151500E-09-2.44485400E-12-1.02089990E+03 3.95037200E+00                   4
END
REACTIONS
H+O2<=>O+OH 3.547E+15 -0.406 16599.0
END
'@

Set-Content -Path $transport -Value @'
H                  0   145.000     2.050     0.000     0.000     0.000
H2                 1    38.000     2.920     0.000     0.790   280.000
H2O                2   572.400     2.605     1.844     0.000     4.000
N2                 1    97.530     3.621     0.000     1.760     4.000
O                  0    80.000     2.750     0.000     0.000     0.000
O2                 1   107.400     3.458     0.000     1.600     3.800
OH                 1    80.000     2.750     0.000     0.000     0.000
'@

$model = [Nature.Data.CkUtil]::LoadModel($mechanism, $transport)
$mixture = $model.CreateIdealGasMixture('fuel{ H2 = 1 } air{ O2 = 0.21 N2 = ? } *main{ [fuel] = ? [air] = ? [ER] = 1 [T] = 300 [P] = 1 }')

'Species:            {0}' -f ($model.SpeciesIDs -join ', ')
'H2 mole fraction:   {0:F4}' -f $mixture.SpeciesMoleFractions[$model.GetSpeciesIndex('H2')]
'Molar mass:         {0:F5} kg/mol' -f $mixture.MolarMass
'Mass density:       {0:F4} kg/m3' -f $mixture.MassDensity
'Cp:                 {0:F1} J/(kg*K)' -f $mixture.SpecificCp
'Viscosity:          {0:E3} Pa*s' -f $mixture.Viscosity

$mixture.Update([Nature.ChemicalEquilibriumTransformType]::HP)
'Flame temperature:  {0:F1} K' -f $mixture.Temperature
