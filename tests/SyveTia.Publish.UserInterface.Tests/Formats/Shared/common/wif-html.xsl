<?xml version="1.0" encoding="UTF-8"?>
<!--
  wif-html.xsl: WIF content to HTML, shared by the page stage and the preview transforms
  (wwtransform:common/wif-html.xsl).

  WIF read here (namespace urn:SyveTia-Document-Schema, as the adapters write it):
   wwdoc:Document
    wwdoc:Styles / wwdoc:ParagraphStyles/wwdoc:ParagraphStyle, wwdoc:CharacterStyles/wwdoc:CharacterStyle,
                   wwdoc:TableStyles/wwdoc:TableStyle  (@name, child wwdoc:Style)
    wwdoc:Content
     wwdoc:Paragraph (@stylename)         a paragraph; wwdoc:Style/wwdoc:Attribute[@name='outline-level']
                                          on it or on its style makes it a heading
      wwdoc:TextRun (@stylename)          a run of text
       wwdoc:Text (@value)                text
       wwdoc:LineBreak                    line break
       wwdoc:Link (@url)                  the run is a link
       wwdoc:Note (@type)                 a foot- or endnote, holding paragraphs
       wwdoc:Frame (@id, @width, @height) a picture; wwdoc:Facets/wwdoc:Facet[@type='document']/
                                          wwdoc:Attribute[@name='source']/@value is its image file,
                                          wwdoc:Attribute[@name='alt'] its description
     wwdoc:Table (@stylename)             a table
      wwdoc:TableHead / wwdoc:TableBody / wwdoc:TableFoot
       wwdoc:TableRow
        wwdoc:TableCell (@columnspan)     holds paragraphs and tables
    wwdoc:Style (children wwdoc:Attribute @name @value, CSS property names): a style's formatting,
                or a paragraph's or run's own (written as a style attribute)
  Markers, index markers, conditions and numbers are not shown.
-->
<xsl:stylesheet version="1.0"
                xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:wwdoc="urn:SyveTia-Document-Schema"
                exclude-result-prefixes="wwdoc">

 <xsl:key name="wwhtml-paragraph-style" match="wwdoc:ParagraphStyle" use="@name" />

 <!-- CSS class name for a style name: spaces and characters CSS does not allow become '_'. -->
 <xsl:template name="wwhtml-class">
  <xsl:param name="ParamStyleName" />
  <xsl:value-of select="translate($ParamStyleName, ' .#:,;()[]/\&amp;+*~&gt;&lt;!?%$@=', '________________________')" />
 </xsl:template>

 <!-- Image reference of a frame; the page stage gives its own. -->
 <xsl:template name="wwhtml-image-src">
  <xsl:param name="ParamFrame" />
  <xsl:variable name="VarPath" select="translate($ParamFrame/wwdoc:Facets/wwdoc:Facet[@type = 'document']/wwdoc:Attribute[@name = 'source']/@value, '\', '/')" />
  <xsl:choose>
   <xsl:when test="starts-with($VarPath, '/')">
    <xsl:value-of select="concat('file://', $VarPath)" />
   </xsl:when>
   <xsl:otherwise>
    <xsl:value-of select="concat('file:///', $VarPath)" />
   </xsl:otherwise>
  </xsl:choose>
 </xsl:template>

 <!-- CSS rules for the document's styles. -->
 <xsl:template name="wwhtml-css">
  <xsl:param name="ParamDocument" />
  <xsl:for-each select="$ParamDocument/wwdoc:Document/wwdoc:Styles/*/*[wwdoc:Style/wwdoc:Attribute[@name != 'outline-level']]">
   <xsl:text>.</xsl:text>
   <xsl:call-template name="wwhtml-class">
    <xsl:with-param name="ParamStyleName" select="@name" />
   </xsl:call-template>
   <xsl:text> {</xsl:text>
   <xsl:for-each select="wwdoc:Style/wwdoc:Attribute[@name != 'outline-level']">
    <xsl:value-of select="concat(' ', @name, ': ', @value, ';')" />
   </xsl:for-each>
   <xsl:text> }&#10;</xsl:text>
  </xsl:for-each>
 </xsl:template>

 <!-- Direct formatting (the element's own wwdoc:Style) as a style attribute. -->
 <xsl:template name="wwhtml-style-attribute">
  <xsl:if test="wwdoc:Style/wwdoc:Attribute[@name != 'outline-level']">
   <xsl:attribute name="style">
    <xsl:for-each select="wwdoc:Style/wwdoc:Attribute[@name != 'outline-level']">
     <xsl:if test="position() &gt; 1">
      <xsl:text> </xsl:text>
     </xsl:if>
     <xsl:value-of select="concat(@name, ': ', @value, ';')" />
    </xsl:for-each>
   </xsl:attribute>
  </xsl:if>
 </xsl:template>

 <xsl:template match="wwdoc:Paragraph" mode="wwhtml">
  <xsl:variable name="VarClass">
   <xsl:call-template name="wwhtml-class">
    <xsl:with-param name="ParamStyleName" select="@stylename" />
   </xsl:call-template>
  </xsl:variable>
  <xsl:variable name="VarLevel" select="(wwdoc:Style/wwdoc:Attribute[@name = 'outline-level']/@value | key('wwhtml-paragraph-style', @stylename)/wwdoc:Style/wwdoc:Attribute[@name = 'outline-level']/@value)[1]" />
  <xsl:variable name="VarElement">
   <xsl:choose>
    <!-- An empty heading is written as a paragraph: the page writer leaves an empty element
         unclosed, and HTML needs the end tag of a heading. -->
    <xsl:when test="$VarLevel &gt;= 1 and $VarLevel &lt;= 6 and .//wwdoc:Text[string-length(@value) &gt; 0]">h<xsl:value-of select="$VarLevel" /></xsl:when>
    <xsl:otherwise>p</xsl:otherwise>
   </xsl:choose>
  </xsl:variable>
  <xsl:element name="{$VarElement}">
   <xsl:if test="string-length($VarClass) &gt; 0">
    <xsl:attribute name="class"><xsl:value-of select="$VarClass" /></xsl:attribute>
   </xsl:if>
   <xsl:call-template name="wwhtml-style-attribute" />
   <xsl:apply-templates select="wwdoc:TextRun" mode="wwhtml" />
  </xsl:element>
 </xsl:template>

 <xsl:template match="wwdoc:TextRun" mode="wwhtml">
  <xsl:variable name="VarContent">
   <xsl:apply-templates select="wwdoc:Text | wwdoc:LineBreak | wwdoc:Note | wwdoc:Frame | wwdoc:TextRun" mode="wwhtml" />
  </xsl:variable>
  <xsl:choose>
   <xsl:when test="string-length(wwdoc:Link/@url) &gt; 0">
    <a href="{wwdoc:Link/@url}">
     <xsl:copy-of select="$VarContent" />
    </a>
   </xsl:when>
   <xsl:when test="string-length(@stylename) &gt; 0 or wwdoc:Style/wwdoc:Attribute">
    <span>
     <xsl:if test="string-length(@stylename) &gt; 0">
      <xsl:attribute name="class">
       <xsl:call-template name="wwhtml-class">
        <xsl:with-param name="ParamStyleName" select="@stylename" />
       </xsl:call-template>
      </xsl:attribute>
     </xsl:if>
     <xsl:call-template name="wwhtml-style-attribute" />
     <xsl:copy-of select="$VarContent" />
    </span>
   </xsl:when>
   <xsl:otherwise>
    <xsl:copy-of select="$VarContent" />
   </xsl:otherwise>
  </xsl:choose>
 </xsl:template>

 <xsl:template match="wwdoc:Text" mode="wwhtml">
  <xsl:value-of select="@value" />
 </xsl:template>

 <xsl:template match="wwdoc:LineBreak" mode="wwhtml">
  <br />
 </xsl:template>

 <xsl:template match="wwdoc:Note" mode="wwhtml">
  <span class="{@type}">
   <xsl:text> [</xsl:text>
   <xsl:for-each select="wwdoc:Paragraph">
    <xsl:if test="position() &gt; 1">
     <xsl:text> </xsl:text>
    </xsl:if>
    <xsl:apply-templates select="wwdoc:TextRun" mode="wwhtml" />
   </xsl:for-each>
   <xsl:text>]</xsl:text>
  </span>
 </xsl:template>

 <xsl:template match="wwdoc:Frame" mode="wwhtml">
  <xsl:if test="wwdoc:Facets/wwdoc:Facet[@type = 'document']/wwdoc:Attribute[@name = 'source']">
   <img alt="{wwdoc:Attribute[@name = 'alt']/@value}">
    <xsl:attribute name="src">
     <xsl:call-template name="wwhtml-image-src">
      <xsl:with-param name="ParamFrame" select="." />
     </xsl:call-template>
    </xsl:attribute>
    <xsl:if test="@width">
     <xsl:attribute name="style"><xsl:value-of select="concat('width: ', @width, '; height: ', @height, ';')" /></xsl:attribute>
    </xsl:if>
   </img>
  </xsl:if>
 </xsl:template>

 <xsl:template match="wwdoc:Table" mode="wwhtml">
  <table border="1">
   <xsl:if test="string-length(@stylename) &gt; 0">
    <xsl:attribute name="class">
     <xsl:call-template name="wwhtml-class">
      <xsl:with-param name="ParamStyleName" select="@stylename" />
     </xsl:call-template>
    </xsl:attribute>
   </xsl:if>
   <xsl:if test="wwdoc:TableHead">
    <thead>
     <xsl:apply-templates select="wwdoc:TableHead/wwdoc:TableRow" mode="wwhtml">
      <xsl:with-param name="ParamCellElement" select="'th'" />
     </xsl:apply-templates>
    </thead>
   </xsl:if>
   <tbody>
    <xsl:apply-templates select="wwdoc:TableBody/wwdoc:TableRow" mode="wwhtml" />
   </tbody>
   <xsl:if test="wwdoc:TableFoot">
    <tfoot>
     <xsl:apply-templates select="wwdoc:TableFoot/wwdoc:TableRow" mode="wwhtml" />
    </tfoot>
   </xsl:if>
  </table>
 </xsl:template>

 <xsl:template match="wwdoc:TableRow" mode="wwhtml">
  <xsl:param name="ParamCellElement" select="'td'" />
  <tr>
   <xsl:for-each select="wwdoc:TableCell">
    <xsl:element name="{$ParamCellElement}">
     <xsl:if test="@columnspan &gt; 1">
      <xsl:attribute name="colspan"><xsl:value-of select="@columnspan" /></xsl:attribute>
     </xsl:if>
     <xsl:apply-templates select="wwdoc:Paragraph | wwdoc:Table" mode="wwhtml" />
    </xsl:element>
   </xsl:for-each>
  </tr>
 </xsl:template>

 <!-- Everything else in the content (markers, conditions, numbers, styles) is not shown. -->
 <xsl:template match="*" mode="wwhtml" />

</xsl:stylesheet>
